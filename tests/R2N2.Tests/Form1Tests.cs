using System.Security.Principal;
using R2N2.Models;
using Xunit;
using Stand = NotifierApi.Program;

namespace R2N2.Tests
{
    [Collection("Api")]
    public class Form1Tests
    {
        // Starts a Form1 and waits for its user id and factoids; then a tick of the tip timer records an Event,
        // slowly, and the tip shows once the Event is recorded.
        static (App app, Event evnt) Tip()
        {
            var app = new App();
            App.WaitFor(() => app.Get<int>("userId") != 0 && app.Get<List<Factoid>>("facts").Count == 3);
            // Snapshot of the open forms, so the balloon, which Mono opens as a form, can be told
            // apart from ones already showing.
            var shown = app.Forms();
            Api.Hold(1);
            app.Call("myTimer_Tick", null, EventArgs.Empty);
            App.WaitFor(() => app.Forms().Except(shown).Any(f => f.GetType().Name == "BalloonWindow"));
            var evnt = app.Get<Event>("evnt");
            Assert.NotEqual(0, evnt.Id);
            Assert.Equal(app.Get<int>("userId"), (int)Stand.Events[evnt.Id - 1]["UserId"]);
            return (app, evnt);
        }

        [Fact]
        public void StartShowsTheUserAndTheTrayClickShowsTheWindow()
        {
            var app = new App();

            // The stubbed UserPrincipal has no DisplayName, so the label is expected to show the
            // account name that WindowsIdentity gives.
            Assert.Equal(WindowsIdentity.GetCurrent().Name, app.Control<Label>("lblUser").Text);
            app.Call("notifyIcon1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal((FormWindowState.Normal, true), (app.Form.WindowState, app.Form.ShowInTaskbar));
            app.Close();
        }

        [Fact]
        public void TimerSettingsAreSavedAndReadAtTheNextStart()
        {
            var app = new App();
            app.Do(() =>
            {
                app.Control<NumericUpDown>("nudTiming").Value = 250;
                app.Control<Button>("btnGo").PerformClick();
            });
            app.Close();
            // The saved file must hold exactly this text, and a second Form1 must read 250 back;
            // deleting the file keeps it from reaching later starts.
            Assert.Equal("{\"myTime\": 250}", File.ReadAllText("SavedTime.json"));

            app = new App();
            Assert.Equal(250, app.Control<NumericUpDown>("nudTiming").Value);
            app.Close();
            File.Delete("SavedTime.json");
        }

        [Fact]
        public void ClickedTipRecordsTheAnswerAndOpensTheFact()
        {
            var (app, evnt) = Tip();
            int actions = Stand.UserActions.Count;

            app.Call("notifyIcon1_BalloonTipClicked", null, EventArgs.Empty);

            App.WaitFor(() => app.Forms().OfType<FactDisplay>().Any());
            Assert.Equal(actions + 1, Stand.UserActions.Count);
            var action = Stand.UserActions.Last();
            var fact = app.Get<List<Factoid>>("facts")[app.Get<int>("factIndex")];
            // The one new action must tie the clicked answer to the tip's Event, the fact at
            // factIndex and the user.
            Assert.Equal((true, evnt.Id, fact.Id, app.Get<int>("userId")), ((bool)action["ClickedAnswer"], (int)action["EventId"], (int)action["FactId"], (int)action["UserId"]));
            var shown = app.Forms().OfType<FactDisplay>().Single();
            (string, string) texts = default;
            app.Do(() => texts = (shown.Text, shown.Controls["txtFact"].Text));
            Assert.Equal((fact.Question, fact.Answer), texts);
            app.Do(shown.Close);
            Assert.True(app.Ended(10));
        }

        [Fact]
        public void IgnoredTipIsRecordedAndEndsTheProgram()
        {
            var (app, evnt) = Tip();
            int actions = Stand.UserActions.Count;
            // Twelve seconds outlasts the tip's timeout, so the Ignored action waits on the lock,
            // and 30 s leaves room for both.
            Api.Hold(12);

            // The tip times out after 10 s; the program ends once the slow API has the Ignored action.
            Assert.True(app.Ended(30));

            Assert.Equal(actions + 1, Stand.UserActions.Count);
            var action = Stand.UserActions.Last();
            Assert.Equal((true, evnt.Id), ((bool)action["Ignored"], (int)action["EventId"]));
        }

        [Fact]
        public void ClosingTheFactWindowEndsTheProgram()
        {
            var app = new App();

            // The fact window is built directly, with a made-up Factoid and an empty UserAction,
            // so no tip or click is needed.
            app.Do(() => new FactDisplay(new Factoid { Question = "Q?", Answer = "A." }, new UserAction(), app.Form).Show());
            app.Do(Application.OpenForms.OfType<FactDisplay>().Single().Close);

            Assert.True(app.Ended(10));
        }
    }
}
