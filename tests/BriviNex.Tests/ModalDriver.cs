using System;
using System.Linq;
using System.Windows.Forms;

namespace BriviNex.Tests
{
    /// <summary>
    /// Drives the modal form that a call opens: a timer finds the form once it is shown and hands it to the test;
    /// a form that never shows makes the test fail after 20 s, with every open form closed, so no test can hang.
    /// </summary>
    internal static class ModalDriver
    {
        public static T Run<T>(Func<Form, bool> isTarget, Action<Form> drive, Func<T> run)
        {
            Exception failure = null;
            var driven = false;
            var started = DateTime.Now;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(open => open.Visible && !open.InvokeRequired && isTarget(open));
                    if (form != null)
                    {
                        timer.Stop();
                        driven = true;
                        try { drive(form); }
                        catch (Exception exception) { failure = exception; form.Close(); }
                    }
                    else if (DateTime.Now - started > TimeSpan.FromSeconds(20))
                    {
                        timer.Stop();
                        foreach (var open in Application.OpenForms.Cast<Form>().ToList())
                            open.Close();
                    }
                };
                timer.Start();
                var result = run();
                if (failure != null)
                    throw new Xunit.Sdk.XunitException("Driving the dialog failed: " + failure);
                if (!driven)
                    throw new Xunit.Sdk.XunitException("The modal form was not shown.");
                return result;
            }
        }
    }
}
