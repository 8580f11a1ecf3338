/*
 * An xUnit fixture brings up Outlook with two stored contacts and loads the add-in on a thread
 * that runs a message loop. Right after the load it records the create list, the AddInStarted
 * value and whether the update list still exists. Tests then save, change and delete contacts on
 * that thread through Run, and check the text files and registry values the add-in keeps. One
 * fixture instance is shared by every AddInTests test, so each asserts only on its own contact's
 * lines or on counts that hold whatever ran before. A separate test times the deferral manager's
 * quiet period on its own.
 */
namespace OutlookAddInNet3Target2007.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;
    using Outlook = Microsoft.Office.Interop.Outlook;

    // Outlook with two stored contacts and the add-in loaded as the example host loads it, on a thread of its own that
    // runs the WinForms message loop, as Outlook's does. Globals.ThisAddIn is set once a process: one load serves all tests.
    public sealed class LoadedAddIn : IDisposable
    {
        /// <summary>
        /// Registry values the add-in reads and writes: the fixture sets IsFirstSync, and the tests
        /// check IsFirstSync and AddInStarted.
        /// </summary>
        public const string Key = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\OutlookAddIn";
        // A little past ThisAddIn's deferral time (2 s) and its bug-fix timer's interval (5 s).
        public const int Deferral = 2500, TickInterval = 5500;
        public static readonly string CreateList =
            Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Samsung\Kies\KiesOLCreateList.txt";
        public static readonly string UpdateList =
            Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Samsung\Kies\KiesOLUpdateList.txt";

        public readonly Outlook.Application OutlookApplication = new Outlook.Application();
        public readonly ThisAddIn AddIn = new ThisAddIn();
        public Outlook.ContactItem Kim, Lee;
        public string CreateListAtLoad;
        public object AddInStartedAtLoad;
        public bool UpdateListAtLoad;
        private Control _outlookThread;

        public LoadedAddIn()
        {
            // A stale update list and IsFirstSync = 1 before the load let the first test check
            // that loading removes the file and resets the flag to 0.
            File.WriteAllText(UpdateList, "left from before" + Environment.NewLine);
            Registry.SetValue(Key, "IsFirstSync", 1);
            // The constructor blocks on this event, so no test starts before the add-in is loaded
            // and the state at load has been recorded.
            ManualResetEvent loaded = new ManualResetEvent(false);
            new Thread(() =>
            {
                // The control's handle belongs to this thread, so Run's Invoke executes its
                // actions here. CreateControl makes the handle, which Invoke needs.
                _outlookThread = new Control();
                _outlookThread.CreateControl();
                Kim = NewContact("Kim", null);
                Kim.BusinessTelephoneNumber = "02-222";
                Kim.OtherTelephoneNumber = "02-999";
                Kim.Email2Address = "kim2@example.com";
                Kim.Email3Address = "kim3@example.com";
                Kim.Save();
                Lee = NewContact(null, "Lee");
                Lee.Save();
                AddIn.Load(OutlookApplication);
                // These are read on the same thread straight after Load, before Application.Run
                // starts pumping messages.
                CreateListAtLoad = File.ReadAllText(CreateList);
                AddInStartedAtLoad = Registry.GetValue(Key, "AddInStarted", null);
                UpdateListAtLoad = File.Exists(UpdateList);
                loaded.Set();
                // With no form, this loop runs until Dispose calls ExitThread on this thread.
                System.Windows.Forms.Application.Run();
            }).Start();
            loaded.WaitOne();
        }

        public Outlook.ContactItem NewContact(string sLastName, string sFirstName)
        {
            Outlook.ContactItem c = Contacts.Items.Add();
            c.LastName = sLastName;
            c.FirstName = sFirstName;
            return c;
        }

        public Outlook.Folder Contacts
        {
            get { return (Outlook.Folder)OutlookApplication.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts); }
        }

        // Runs on Outlook's thread, whose message loop (and so the bug-fix timer) waits meanwhile.
        public void Run(Action action)
        {
            // Invoke blocks the test until the action returns. A failed Assert inside the action
            // is rethrown to the test.
            _outlookThread.Invoke(action);
        }

        public static string Line(Outlook.ContactItem c, string sPhone, string sEmail)
        {
            // Fields are joined by %SYNBRK% in this order: EntryID, UTC modification time in "u"
            // form (yyyy-MM-dd HH:mm:ssZ), last name, first name, then the phone and email that
            // the caller expects the add-in to pick. A null name becomes an empty field.
            return string.Join("%SYNBRK%", c.EntryID, c.LastModificationTime.ToUniversalTime().ToString("u"),
                               c.LastName ?? "", c.FirstName ?? "", sPhone, sEmail);
        }

        public void Dispose()
        {
            // Ending the message loop lets the Outlook thread finish. Deleting both files means
            // the next run starts without them.
            Run(System.Windows.Forms.Application.ExitThread);
            File.Delete(CreateList);
            File.Delete(UpdateList);
        }
    }

    public class AddInTests : IClassFixture<LoadedAddIn>
    {
        private readonly LoadedAddIn _outlook;

        public AddInTests(LoadedAddIn outlook)
        {
            _outlook = outlook;
        }

        [Fact]
        public void LoadWritesEveryStoredContactAndSetsTheFlags()
        {
            // One line per stored contact, in save order, each ending in a newline. Lee has no
            // phone or email, so his last two fields are empty.
            Assert.Equal(LoadedAddIn.Line(_outlook.Kim, "02-222", "kim2@example.com") + Environment.NewLine
                         + LoadedAddIn.Line(_outlook.Lee, "", "") + Environment.NewLine, _outlook.CreateListAtLoad);
            // Load sets AddInStarted to 1; the unload test expects 0 after Unload.
            Assert.Equal(1, _outlook.AddInStartedAtLoad);
            Assert.False(_outlook.UpdateListAtLoad);
            Assert.Equal(0, Registry.GetValue(LoadedAddIn.Key, "IsFirstSync", null));
        }

        [Fact]
        public void NewContactIsAppendedToTheCreateList()
        {
            Outlook.ContactItem c = null;
            _outlook.Run(() =>
            {
                c = _outlook.NewContact("Park", "Jisoo");
                c.MobileTelephoneNumber = "010-1234";
                c.HomeTelephoneNumber = "02-111";
                c.Email1Address = "park@example.com";
                c.Save();
            });
            // The home number is also set, but the expected line carries the mobile number, so
            // mobile comes first.
            Assert.Equal(LoadedAddIn.Line(c, "010-1234", "park@example.com"), File.ReadAllLines(LoadedAddIn.CreateList).Last());
        }

        [Fact]
        public void ChangedContactKeepsItsLatestLineInTheUpdateList()
        {
            Outlook.ContactItem c = null;
            _outlook.Run(() =>
            {
                c = _outlook.NewContact("Choi", null);
                c.Save();
                c.CarTelephoneNumber = "010-1";
                c.Save();
                c.CarTelephoneNumber = "010-2";
                c.Save();
                // The first save is an add. Each of the two changes appends its own update line,
                // so two lines are expected before the deferral passes.
                Assert.Equal(2, File.ReadAllLines(LoadedAddIn.UpdateList).Count(l => l.StartsWith(c.EntryID)));
                Thread.Sleep(LoadedAddIn.Deferral);
            });
            // Once the deferral time has passed, only one line is left for this contact, the one
            // with the latest car number.
            Assert.Equal(new[] { LoadedAddIn.Line(c, "010-2", "") },
                         File.ReadAllLines(LoadedAddIn.UpdateList).Where(l => l.StartsWith(c.EntryID)));
        }

        [Fact]
        public void DeletedContactLeavesBothLists()
        {
            Outlook.ContactItem c = null;
            _outlook.Run(() =>
            {
                c = _outlook.NewContact("Jung", "Hana");
                c.Save();
                c.RadioTelephoneNumber = "010-5";
                c.Save();
                Thread.Sleep(LoadedAddIn.Deferral);
                c.Delete();
                // Waiting out the deferral after the change and again after the delete lets each
                // step be handled before the files are read.
                Thread.Sleep(LoadedAddIn.Deferral);
            });
            Assert.DoesNotContain(c.EntryID, File.ReadAllText(LoadedAddIn.CreateList));
            Assert.DoesNotContain(c.EntryID, File.ReadAllText(LoadedAddIn.UpdateList));
        }

        [Fact]
        public void BugFixTickWritesTheFolderAgainOnlyWhenTheCreateListDisagrees()
        {
            Outlook.ContactItem c = null;
            _outlook.Run(() =>
            {
                c = _outlook.NewContact("Yoon", null);
                c.Save();
                c.ISDNNumber = "02-7";
                c.Save();
                Thread.Sleep(LoadedAddIn.Deferral);
            });
            Thread.Sleep(LoadedAddIn.TickInterval);
            // Each file still agrees with the folder, so a tick leaves the update list and this
            // contact's line in place.
            Assert.Contains(c.EntryID, File.ReadAllText(LoadedAddIn.UpdateList));

            // One extra line makes the create list disagree with the folder. On the next tick the
            // create list is rewritten with exactly one line per stored contact, and the update
            // list is removed.
            File.AppendAllText(LoadedAddIn.CreateList, "NOCONTACT" + Environment.NewLine);
            Thread.Sleep(LoadedAddIn.TickInterval);
            Assert.False(File.Exists(LoadedAddIn.UpdateList));
            Assert.Equal(_outlook.Contacts.Items.Count, File.ReadAllLines(LoadedAddIn.CreateList).Length);

            // A missing create list also counts as disagreeing, so the next tick writes it again
            // from the folder.
            File.Delete(LoadedAddIn.CreateList);
            Thread.Sleep(LoadedAddIn.TickInterval);
            Assert.Equal(_outlook.Contacts.Items.Count, File.ReadAllLines(LoadedAddIn.CreateList).Length);
        }

        [Fact]
        public void UnloadClearsAddInStarted()
        {
            // Unload runs on Outlook's thread, as a host shutting the add-in down would call it.
            _outlook.Run(_outlook.AddIn.Unload);
            Assert.Equal(0, Registry.GetValue(LoadedAddIn.Key, "AddInStarted", null));
        }
    }

    public class DifferdActionManagerTests
    {
        [Fact]
        public void HandlerRunsOnceWithAllKeysAfterTheLastKeyIsQuiet()
        {
            List<string[]> runs = new List<string[]>();
            DifferdActionManager manager = null;
            // The handler reads the manager's keys when it fires. The manager is assigned before
            // any key is added, so the lambda never sees null.
            manager = new DifferdActionManager(1000, () => runs.Add(manager.GetActions().Keys.ToArray()));
            // Trace: "a" at 0 ms, then "b" and "a" again at about 600 ms. At about 1200 ms nothing
            // has run, because the 1000 ms quiet time restarted at 600. By about 2200 ms there is
            // one run with "a" once and "b", and the keys are cleared afterwards.
            manager.AddActionKey("a");
            Thread.Sleep(600);
            manager.AddActionKey("b");
            manager.AddActionKey("a");
            Thread.Sleep(600);
            Assert.Empty(runs);
            Thread.Sleep(1000);
            Assert.Equal(new[] { new[] { "a", "b" } }, runs);
            Assert.Empty(manager.GetActions());
        }
    }
}
