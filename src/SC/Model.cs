using System;
using Brivato.EKKR;

namespace SC
{
    /// <summary>The register's model, as CONF reports it.</summary>
    public enum Model
    {
        Unknown,
        M301,
        M303,
        M304
    }

    public static class ModelExtensions
    {
        /// <summary>M303 and later: the newer command layouts (registration, zero Z-report).</summary>
        public static bool IsNew(this Model model)
        {
            return model >= Model.M303;
        }

        public static void RequireNew(this Model model)
        {
            if (!model.IsNew())
                throw new EkkrNotSupportedException("Операция не поддерживается ЭККР модели {0}".FormatWith(model));
        }
    }

    /// <summary>The article table mode, set by ARMO.</summary>
    public enum ArtikulMode
    {
        Регистрация_новых = 0,
        Использование_запрограммированых = 1,
        Регистрация_новых_по_бухгалтерским_кодам = 2
    }

    public enum ConnectionProtocol
    {
        Serial,
        Tcp
    }
}
