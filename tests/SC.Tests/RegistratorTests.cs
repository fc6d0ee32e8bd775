/*
 * Uses Registrator directly against an emulator on a free port, without MainForm. It checks the
 * connect rules, and the probes that set the model and feature flags after connecting. It also
 * checks Updater's comparison of a published version with the application's own.
 */
using System;
using System.IO;
using System.Linq;
using Brivato.EKKR;
using EkkrEmulator;
using Xunit;

namespace SC.Tests
{
    public class RegistratorTests
    {
        [Fact]
        public void Login_refuses_a_wrong_or_too_long_password_and_an_empty_host()
        {
            using (var emulator = new Emulator(new Device { CashierPassword = "1234" }, 0)) {
                var fr = new Registrator();
                var host = "127.0.0.1:" + emulator.Port;
                // The device rejects a wrong password with SOFTUPAS, and the registrator stays
                // disconnected. An 11-character password and an empty host are each refused with
                // their own exception.
                var e = Assert.Throws<EkkrOperationErrorException>(() => fr.Connect(host, "9999"));
                Assert.True(e.Response.ContainsMessage("SOFTUPAS"));
                Assert.False(fr.IsConnected);
                Assert.Throws<EkkrOperationBadPasswordException>(() => fr.Connect(host, "12345678901"));
                Assert.Contains("Не задан адрес", Assert.Throws<InvalidOperationException>(() => fr.Connect("", "1234")).Message);

                fr.Connect(host, "1234");
                Assert.True(fr.IsConnected);
            }
        }

        [Fact]
        public void Probes_find_the_command_families_the_device_supports()
        {
            using (var emulator = new Emulator(new Device("M301", "fuel", "modem", "klef", "qr", "currency"), 0)) {
                var fr = new Registrator();
                fr.Connect("127.0.0.1:" + emulator.Port, "");
                Assert.Equal(Model.M301, fr.Model);
                // M301 is an older model, so RequireNew throws. The features passed to Device set
                // the probed flags, while GUID and PRGT, not passed, stay false.
                Assert.False(fr.Model.IsNew());
                Assert.Throws<EkkrNotSupportedException>(() => fr.Model.RequireNew());
                Assert.True(fr.БензиноваяКасса && fr.SupportsMDMD && fr.КЛЭФ && fr.GCPR_supported && fr.ВалютнаяМария);
                Assert.False(fr.GUID_supported || fr.PRGT_Supported);
                // The lock time falls 71 hours after the device clock, and only the date is
                // compared.
                Assert.Equal(emulator.Device.Now.AddHours(71).Date, fr.LockTime.Value.Date);
                Assert.Equal("L v1.25 M v3.31", fr.drel_answer.Trim());
            }
        }

        [Fact]
        public void Update_check_compares_the_published_version_with_its_own()
        {
            var file = Path.GetTempFileName();
            Properties.Settings.Default.UpdateLocation = new Uri(file).AbsoluteUri;
            try {
                File.WriteAllText(file, "99.0.0.0\n");
                Assert.Equal(new Version(99, 0, 0, 0), Updater.GetUpdate().Item1);
                File.WriteAllText(file, "0.9");
                Assert.Null(Updater.GetUpdate());
            } finally {
                Properties.Settings.Default.UpdateLocation = "";
            }
        }
    }
}
