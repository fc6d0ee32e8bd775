/*
 * Signals a bad answer to the MDMD command, with a default message when none is given.
 */
using System;

namespace SC
{
	class BadMDMDAnswerException : InvalidOperationException
	{
		public BadMDMDAnswerException(string text = null)
			: base(text ?? "Получен некорректный ответ ЭККР на команду MDMD")
		{
		}
	}
}
