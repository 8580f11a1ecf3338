// An example host: does Outlook's and the VSTO runtime's part, with the stand-ins in stubs/, and loads the add-in.
// It reads commands from standard input, one a line:
//   add LAST;FIRST;PHONE;EMAIL      a new contact (any field may be left empty)
//   change N LAST;FIRST;PHONE;EMAIL saves contact N (numbered as added, from 1) with new fields
//   delete N                        moves contact N to Deleted Items
//   load | unload                   Outlook loads or shuts down the add-in
//   wait MS                         waits MS milliseconds, pumping the WinForms message loop
// Contacts added before load are Outlook's existing contacts.
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using OutlookAddInNet3Target2007;

    static class Program
    {
        static void Main()
        {
            Outlook.Application application = new Outlook.Application();
            Outlook.Folder contacts = (Outlook.Folder)application.Session.GetDefaultFolder(
                Outlook.OlDefaultFolders.olFolderContacts);
            List<Outlook.ContactItem> stored = new List<Outlook.ContactItem>();
            ThisAddIn addIn = new ThisAddIn();

            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                // At most three parts, so the fields after "change N" keep their spaces: "change 2
                // Kim;Min Ji;;" gives "change", "2" and "Kim;Min Ji;;".
                string[] sWords = sLine.Trim().Split(new char[] { ' ' }, 3);
                Outlook.ContactItem c = null;
                int nNumber;
                // A second word from 1 to the count picks that contact for any command; a deleted
                // contact's slot is null, so it counts as no such contact.
                if (sWords.Length > 1 && int.TryParse(sWords[1], out nNumber) && nNumber >= 1 && nNumber <= stored.Count)
                    c = stored[nNumber - 1];
                switch (sWords[0])
                {
                    case "add":
                        c = contacts.Items.Add();
                        // Substring(4) drops "add " and keeps the spaces inside the fields, which
                        // the three-way split would cut; with no fields all four are cleared.
                        SetFields(c, sWords.Length > 1 ? sLine.Trim().Substring(4) : "");
                        c.Save();
                        stored.Add(c);
                        Console.WriteLine("contact {0}: {1}", stored.Count, c.EntryID);
                        break;
                    case "change":
                        if (c == null || sWords.Length < 3)
                            goto default;
                        SetFields(c, sWords[2]);
                        c.Save();
                        break;
                    case "delete":
                        if (c == null)
                            goto default;
                        c.Delete();
                        // Nulled rather than removed, so later contacts keep their numbers.
                        stored[stored.IndexOf(c)] = null;
                        break;
                    case "load":
                        addIn.Load(application);
                        break;
                    case "unload":
                        addIn.Unload();
                        break;
                    case "wait":
                        int nWait;
                        if (sWords.Length < 2 || !int.TryParse(sWords[1], out nWait))
                            goto default;
                        Stopwatch watch = Stopwatch.StartNew();
                        while (watch.ElapsedMilliseconds < nWait)
                        {
                            // DoEvents runs the WinForms timers and messages of this thread; the
                            // short sleep keeps the loop from spinning.
                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        break;
                    default:
                        Console.WriteLine("not understood (or no such contact): " + sLine);
                        break;
                }
            }
        }

        static void SetFields(Outlook.ContactItem c, string sFields)
        {
            // The three extra separators give at least four parts, so "Kim;Min" gives Kim, Min and
            // two empty fields, each set to null; parts past the fourth are ignored.
            string[] s = (sFields + ";;;").Split(';');
            c.LastName = (s[0].Length == 0) ? null : s[0];
            c.FirstName = (s[1].Length == 0) ? null : s[1];
            c.MobileTelephoneNumber = (s[2].Length == 0) ? null : s[2];
            c.Email1Address = (s[3].Length == 0) ? null : s[3];
        }
    }
}
