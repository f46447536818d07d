using System.Collections.Concurrent;
using System.Net;
using System.Reflection;
using Xunit;

namespace R2N2.Tests
{
    // The notifier API stand-in on this machine, with ApiRepos pointed at it before its first use.
    public class Api
    {
        const int Port = 5091;
        HttpListener listener;

        public Api()
        {
            Environment.SetEnvironmentVariable("NOTIFIER_API_URI", $"http://127.0.0.1:{Port}/api/");
            Start();
        }

        public void Start() => listener = NotifierApi.Program.Start(Port);

        public void Stop() => listener.Stop();

        // A slow API: the stand-in answers nothing for the given seconds.
        public static void Hold(int seconds)
        {
            var held = new ManualResetEventSlim();
            new Thread(() => { lock (NotifierApi.Program.Users) { held.Set(); Thread.Sleep(seconds * 1000); } }).Start();
            held.Wait();
        }
    }

    [CollectionDefinition("Api")]
    public class ApiCollection : ICollectionFixture<Api> { }

    // A Form1 in a message loop, as Program.Main runs it; the test steps in through Invoke. Mono posts every
    // await's continuation to the first UI thread, so all the loops run one after another on one thread.
    public class App
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        static readonly BlockingCollection<Action> Loops = new BlockingCollection<Action>();
        public Form1 Form = null!;
        readonly ManualResetEventSlim ended = new ManualResetEventSlim();

        static App()
        {
            var thread = new Thread(() => { foreach (var loop in Loops.GetConsumingEnumerable()) loop(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public App()
        {
            var up = new ManualResetEventSlim();
            Loops.Add(() =>
            {
                try
                {
                    Form = new Form1();
                    Form.Load += (s, e) => up.Set();
                    Application.Run(Form);
                }
                finally
                {
                    // Mono's theme keeps the last balloon and closes it when the next one shows, raising BalloonTipClosed
                    // on the icon of a Form1 that has ended: a process of the program has one Form1, so unhook the old one.
                    var icon = (NotifyIcon)typeof(Form1).GetField("notifyIcon1", Any).GetValue(Form);
                    icon.BalloonTipClosed -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "notifyIcon1_BalloonTipClosed");
                    ended.Set();
                }
            });
            Assert.True(up.Wait(30000));
        }

        public void Do(Action step) => Form.Invoke(step);

        public void Call(string method, params object[] args) => Do(() => typeof(Form1).GetMethod(method, Any).Invoke(Form, args));

        public T Get<T>(string field) => (T)typeof(Form1).GetField(field, Any).GetValue(Form);

        public T Control<T>(string name) where T : Control => (T)Form.Controls.Find(name, true)[0];

        // The open forms, Mono's balloon tips among them.
        public Form[] Forms()
        {
            Form[] forms = null!;
            Do(() => forms = Application.OpenForms.Cast<Form>().ToArray());
            return forms;
        }

        public bool Ended(int seconds) => ended.Wait(seconds * 1000);

        public void Close()
        {
            Do(Form.Close);
            Assert.True(Ended(10));
        }

        public static void WaitFor(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }
    }
}
