using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Drives a modal window (a form's ShowDialog, a MessageBox) that the code under test opens on the test's thread:
    /// when the window is shown, the handler acts on it; the window is closed afterwards, so no test leaves one open.
    /// </summary>
    internal static class ModalWindows
    {
        public static T Handle<T>(Action show, Action<T> handle) where T : Form
        {
            T handled = null;
            // A WinForms timer ticks on this thread's message loop, which the modal window's own
            // loop keeps running while show() blocks, so the window is looked for every 50 ms.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T window = Application.OpenForms.OfType<T>().LastOrDefault(form => form.Visible && form.Modal);
                if (window != null)
                {
                    // Stopped before the handler runs, so the handler acts only once, even if it
                    // opens another modal window of the same type.
                    timer.Stop();
                    handled = window;
                    handle(window);
                    // The handler may already have closed the window, for example by pressing one
                    // of its buttons.
                    if (window.Visible)
                    {
                        window.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                show();
            }
            finally
            {
                timer.Dispose();
            }

            // Fails the test when show() returned without a modal window of this type appearing.
            Assert.NotNull(handled);
            return handled;
        }

        /// <summary>
        /// The text of the message box that the action shows (Mono's message box keeps it in a private field).
        /// </summary>
        public static string MessageText(Action show)
        {
            string text = null;
            Handle<Form>(show, window =>
            {
                FieldInfo message = window.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                text = message != null ? (string)message.GetValue(window) : window.Text;
            });
            return text;
        }
    }
}
