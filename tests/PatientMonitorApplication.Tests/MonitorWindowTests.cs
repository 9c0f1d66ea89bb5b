/*
 * One test calls the form's private full-screen menu handler twice through reflection and checks
 * that the windowed placement is saved to user settings and then restored. The other test hosts a
 * PMControl in a plain form and creates mirror parameters for HR and FHR. It then checks which
 * values visible labels show in the normal mode, in EFM mode, and after PrepareToClose. Both tests
 * reset static state they change: the settings, the splash screen and the session's EFM mode.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteNo;
using NetClientLib;
using NetParamLibCS;
using PatientMonitorApplication;
using PatientMonitorApplication.Properties;
using ZalrevelUtil;
using Xunit;

public class MonitorWindowTests
{
    private static void Click(Form form, string handler)
    {
        // The handler is invoked with a null sender and null event args; if it is renamed,
        // GetMethod returns null and the call fails with NullReferenceException.
        typeof(PatientMonitorApplicationForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
    }

    [Fact]
    public void FullScreenToggleSavesAndRestoresThePlacement()
    {
        SapsCommonResources.AssemblyInfo.Initialize();
        var form = new PatientMonitorApplicationForm();
        try
        {
            form.Size = new Size(500, 400);
            form.Location = new Point(10, 20);

            Click(form, "fullScreenToolStripMenuItem_Click");

            Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
            Assert.Equal(Screen.FromControl(form).Bounds, form.Bounds);
            // The first toggle stores the windowed size and location before going borderless over
            // the whole screen; the second toggle reads them back.
            Assert.Equal(new Size(500, 400), Settings.Default.MySize);
            Assert.Equal(new Point(10, 20), Settings.Default.MyLoc);

            Click(form, "fullScreenToolStripMenuItem_Click");

            Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
            Assert.Equal(new Rectangle(10, 20, 500, 400), form.Bounds);
        }
        finally
        {
            Splash.get().CloseSplash();
            form.Dispose();
            // Resetting keeps the saved placement from carrying into later runs that use the same
            // settings.
            Settings.Default.Reset();
        }
    }

    [Fact]
    public void MonitorShowsTheParameterValuesOfItsMode()
    {
        using (var window = new Form())
        {
            var monitor = new PMControl(window);
            window.Controls.Add(monitor);
            window.Show();
            monitor.SetupParameters();
            // These mirror parameters carry the same group and names the monitor follows, so
            // setting their values below drives its labels directly.
            var heartRate = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Vitals", "HR", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
            var fetalHeartRate = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Vitals", "FHR", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);

            heartRate.paramValue = "72";
            fetalHeartRate.paramValue = "140";

            Label[] labels = monitor.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<Label>().ToArray();
            Assert.Contains(labels, l => l.Visible && l.Text == "72");
            // Outside EFM mode, the fetal heart rate is not shown.
            Assert.DoesNotContain(labels, l => l.Visible && l.Text == "140");

            SessionManager.get().PatientMonitorEFMMode = "EFM";
            monitor.SetEFMMode();

            Assert.Contains(labels, l => l.Visible && l.Text == "140");
            Assert.DoesNotContain(labels, l => l.Visible && l.Text == "SpO2");

            monitor.PrepareToClose();
            heartRate.paramValue = "80";
            // After PrepareToClose, the labels no longer follow parameter changes.
            Assert.DoesNotContain(labels, l => l.Text == "80");
            // The mode is static session state, so it is cleared for other tests.
            SessionManager.get().PatientMonitorEFMMode = null;
        }
    }
}
