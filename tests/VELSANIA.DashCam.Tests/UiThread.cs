using System.Reflection;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The one UI thread every window of the tests lives on, pumping for the whole run. Under Mono,
    /// WinForms posts every await continuation to one static control (WindowsFormsSynchronizationContext's
    /// invoke control, made by whichever thread first made a control): it is pointed at this thread's.
    /// </summary>
    public static class UiThread
    {
        /// <summary>Told of an exception a handler on the UI thread let through.</summary>
        public static Action<Exception> Failed;
        private static readonly MethodInfo SetStyle = typeof(Control).GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly Control Pump = Start();

        private static Control Start()
        {
            Control pump = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                pump = new Control();
                pump.CreateControl();
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, pump);
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // An exception in a handler fails the test instead of opening an error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += (s, e) => Failed?.Invoke(e.Exception);
                // Mono's double buffer keeps a GDI+ region that Invalidate grows on the calling thread
                // while the UI thread paints with it; the stations set grid cells from worker threads
                // (which Windows allows), and two threads on one region crash libgdiplus. So the
                // windows here paint without it.
                var sweep = new System.Windows.Forms.Timer { Interval = 100 };
                sweep.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList()) SingleBuffered(form);
                };
                sweep.Start();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return pump;
        }

        private static void SingleBuffered(Control control)
        {
            SetStyle.Invoke(control, new object[] { ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, false });
            foreach (Control child in control.Controls) SingleBuffered(child);
        }

        public static void Post(Action action) => Pump.BeginInvoke(action);

        public static void Invoke(Action action) => Pump.Invoke(action);

        public static T Invoke<T>(Func<T> read) => (T)Pump.Invoke(read);

        /// <summary>
        /// Closes every window on this thread, newest first. A form closed while a dialog's modal loop
        /// runs (a call made from a test's cleanup can run inside it) stays open: close again once the loop ends.
        /// </summary>
        public static void CloseAll()
        {
            for (int i = 0; i < 50 && Invoke(() => Application.OpenForms.Cast<Form>().Any(f => !f.InvokeRequired)); i++)
            {
                Invoke(() =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).Reverse().ToList()) form.Close();
                    Application.DoEvents();
                });
                Thread.Sleep(100);
            }
        }

        /// <summary>Runs a test's body on the UI thread (where it may pump with DoEvents) and hands back its failure.</summary>
        public static void Run(Action body, int seconds = 180)
        {
            var done = new TaskCompletionSource<bool>();
            Post(() =>
            {
                try
                {
                    body();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            Assert.True(((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(seconds)), "the test hung on the UI thread");
            done.Task.GetAwaiter().GetResult();
        }
    }

    /// <summary>A form made and shown (Show, as its caller does) on the tests' UI thread.</summary>
    public sealed class Ui : IDisposable
    {
        private Form _form;

        public Ui(Func<Form> create)
        {
            var shown = new ManualResetEventSlim();
            UiThread.Invoke(() =>
            {
                _form = create();
                _form.Shown += (s, e) => shown.Set();
                _form.Show();
            });
            Assert.True(shown.Wait(30000), "form shown");
        }

        public void Do(Action<Form> action) => _form.Invoke((MethodInvoker)(() => action(_form)));

        public T Get<T>(Func<Form, T> read) => (T)_form.Invoke(new Func<T>(() => read(_form)));

        public void Dispose() => _form.Invoke((MethodInvoker)(() => _form.Close()));
    }
}
