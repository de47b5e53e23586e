/*
 * Supplies the harness the tests share. One background STA thread runs every test body in turn
 * from a blocking queue, so all windows live on one thread whose messages are processed by hand
 * through Application.DoEvents. Run queues a body, blocks until it ends and rethrows any exception
 * with its stack trace. The finders search controls by name recursively and reach private fields
 * of the main window and tray through reflection. Answers uses a WinForms timer on that thread,
 * which keeps ticking inside modal loops, to answer dialogs in order. Parallel test runs are off
 * because the queue, the licence and the vault history are shared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Components;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Runs test code on one UI thread for the whole run, and drives the real main window.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// An unbounded queue of test bodies, consumed only by the thread started below.
        /// </summary>
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        static Ui()
        {
            // Consumes bodies forever, one at a time; IsBackground lets the process end while the
            // thread is still waiting.
            Thread thread = new Thread(() => { foreach (Action action in _work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            // WinForms needs an STA thread, and the apartment must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            // The error is captured on the UI thread and rethrown on the caller's, so xUnit
            // reports the original failure.
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { action(); }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    // Set after the catch, so Wait returns even when the body throws.
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        /// <summary>Processes window messages until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            // DoEvents runs before each check, so at least one pass happens and a condition that
            // becomes true on the final pass still returns true. Pump(50) makes about five passes
            // of 10 ms.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (true)
            {
                Application.DoEvents();
                if (until())
                    return true;
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(10);
            }
        }

        public static void Pump(int milliseconds)
        {
            // With a condition that is never true, this simply processes messages for the whole
            // time and returns false.
            Pump(() => false, milliseconds);
        }

        /// <summary>Puts a licence of the given edition in place; vault tasks unless told.</summary>
        public static LicenseInfo SetLicense(ProductEdition edition, bool allowVaultTasks = true, bool custodial = false)
        {
            LicenseInfo license = new LicenseInfo();
            license.Edition = edition;
            license.AllowVaultTasks = allowVaultTasks;
            // Slot 2 of the credential items gets a Custodial item, with both flags set from the
            // custodial argument.
            license.CredentialItems[2] = new CredentialItem(CredentialType.Custodial, custodial, custodial);
            // Replaces the process-wide licence; the change stays until a later SetLicense call.
            Capabilities.Instance.License = license;
            return license;
        }

        public static SkinnedForm OpenMainWindow()
        {
            SkinnedForm form = new SkinnedForm();
            form.Show();
            // Waits up to 5 s for the wizard host to show Welcome; tests begin only after that.
            Assert.True(Pump(() => Host(form).CurrentPage is WizardWelcome));
            return form;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches every level of descendants; Single throws if the name is missing or used
            // twice, and the cast throws on the wrong type.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Depth-first: a child's descendants come before the child itself, and Press takes the
        /// first match in this order.
        /// </summary>
        public static IEnumerable<T> All<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T t ? new[] { t } : new T[0]));

        public static SystemTrayIcon Tray(SkinnedForm form)
        {
            // Reflection on a private field; GetField returns null for an unknown name, so
            // GetValue then throws.
            return (SystemTrayIcon)typeof(SkinnedForm).GetField("_trayIcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static NotifyIcon TrayIcon(SkinnedForm form)
        {
            return (NotifyIcon)typeof(SystemTrayIcon).GetField("_notifyIcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Tray(form));
        }

        public static SkinWizardHost Host(SkinnedForm form)
        {
            return Find<SkinWizardHost>(form, "skinWizardHost1");
        }

        public static GaldaToToolBar ToolBar(SkinnedForm form)
        {
            return Find<GaldaToToolBar>(form, "pnlToolBar");
        }

        public static Button HostButton(SkinnedForm form, string name)
        {
            return Find<Button>(Host(form), name);
        }

        /// <summary>Raises a control's protected event method, as the mouse would.</summary>
        public static void Raise(Control control, string method)
        {
            // The parameter list selects the EventArgs overload; Pump(50) then lets any messages
            // the handler posted run.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null).Invoke(control, new object[] { EventArgs.Empty });
            Pump(50);
        }

        public static void ClickToolbar(SkinnedForm form, string button)
        {
            // Clicks the toolbar control with the given name, such as btnMount, through its
            // protected OnClick.
            Raise(Find<Control>(ToolBar(form), button), "OnClick");
        }

        /// <summary>Clicks Next as a user would and waits for the page to change.</summary>
        public static void Next(SkinnedForm form)
        {
            Button next = HostButton(form, "btnNext");
            // The failure message names the current page, so a stuck wizard shows where it
            // stopped.
            Assert.True(next.Enabled, "Next is disabled on " + Host(form).CurrentPage.GetType().Name);
            next.PerformClick();
            Pump(50);
        }
    }

    /// <summary>
    /// Answers the modal windows shown meanwhile, in turn, from a timer that runs inside their
    /// modal loop, and keeps the message boxes' texts. A step waits for a window it fits; a text
    /// answer clicks the button so named.
    /// </summary>
    internal sealed class Answers : IDisposable
    {
        /// <summary>
        /// A step returns true only when it fits the window and has acted; until then it stays at
        /// the head of the queue.
        /// </summary>
        private readonly Queue<Func<Form, bool>> _steps;
        /// <summary>
        /// A WinForms timer ticks on the thread that created it, here the UI thread, so it also
        /// fires inside the dialogs' modal loops.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 20 };
        /// <summary>
        /// The last window answered, so a window still open while its posted click is pending is
        /// not answered twice.
        /// </summary>
        private Form _answered;
        public readonly List<string> Seen = new List<string>();

        /// <summary>
        /// Each text becomes a Press step for the button of that name.
        /// </summary>
        public Answers(params string[] buttons) : this(buttons.Select(Press).ToArray())
        {
        }

        public Answers(params Func<Form, bool>[] steps)
        {
            _steps = new Queue<Func<Form, bool>>(steps);
            _timer.Tick += (s, e) =>
            {
                // The last visible modal window in OpenForms is taken as the one on top.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top == null || top == _answered || _steps.Count == 0 || !_steps.Peek()(top))
                    return;
                _steps.Dequeue();
                _answered = top;
                // Only windows with a msgbox_text field add to Seen; the encrypt dialog adds
                // nothing, which is why four steps can leave two texts.
                FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                    Seen.Add((string)text.GetValue(top));
            };
            _timer.Start();
        }

        /// <summary>
        /// Steps not yet used, which tests compare with 0.
        /// </summary>
        public int Left => _steps.Count;

        /// <summary>Clicks from the window's own queue, so a box it opens gets its answer too.</summary>
        public static Func<Form, bool> Press(string button) => form =>
        {
            // Ampersands are removed before comparing, so "&Yes" matches "Yes".
            Button target = Ui.All<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == button);
            if (target != null)
                form.BeginInvoke((Action)target.PerformClick);
            return target != null;
        };

        /// <summary>
        /// Stops the timer; any unused steps stay queued and still count in Left.
        /// </summary>
        public void Dispose() => _timer.Dispose();
    }
}
