// Stand-in for Outlook 2007 (Microsoft.Office.Interop.Outlook), which NuGet does not serve: a plain Outlook that holds
// its contacts in memory, with the members that the add-in calls and what a host does to a contact. Saving a new contact
// stores it in its folder and raises ItemAdd, saving a stored one stamps it and raises ItemChange; deleting one raises the
// folder's BeforeItemMove towards Deleted Items and, unless cancelled, takes it out of the folder and raises ItemRemove.
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderContacts = 10
    }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    public class Application
    {
        private NameSpace _session = new NameSpace();

        public NameSpace Session
        {
            get { return _session; }
        }
    }

    public class NameSpace
    {
        private Folder _deletedItems = new Folder(null);
        private Folder _contacts;

        public NameSpace()
        {
            _contacts = new Folder(_deletedItems);
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            // Any folder type other than contacts gives Deleted Items in this stub, whereas
            // Outlook returns the default folder of the type asked for, such as the Inbox.
            return (FolderType == OlDefaultFolders.olFolderContacts) ? _contacts : _deletedItems;
        }
    }

    public interface MAPIFolder
    {
    }

    public class Folder : MAPIFolder
    {
        private Folder _deletedItems;
        private Items _items;

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        internal Folder(Folder deletedItems)
        {
            _deletedItems = deletedItems;
            _items = new Items(this);
        }

        public Items Items
        {
            get { return _items; }
        }

        internal void Delete(object item)
        {
            bool bCancel = false;
            if (BeforeItemMove != null)
                BeforeItemMove(item, _deletedItems, ref bCancel);
            if (!bCancel)
                _items.Remove(item);
        }
    }

    public class Items : IEnumerable
    {
        private Folder _folder;
        private List<object> _list = new List<object>();

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        internal Items(Folder folder)
        {
            _folder = folder;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        // A new contact of this folder; its Save() stores it here.
        public ContactItem Add()
        {
            return new ContactItem(_folder);
        }

        internal void Save(ContactItem item)
        {
            if (_list.Contains(item))
            {
                if (ItemChange != null)
                    ItemChange(item);
                return;
            }
            _list.Add(item);
            if (ItemAdd != null)
                ItemAdd(item);
        }

        internal void Remove(object item)
        {
            _list.Remove(item);
            if (ItemRemove != null)
                ItemRemove();
        }
    }

    public class ContactItem
    {
        private Folder _folder;

        internal ContactItem(Folder folder)
        {
            _folder = folder;
            // This stub gives a contact its EntryID as soon as it is created; Outlook gives a new
            // item one only when it is first saved, and until then it is empty.
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public string EntryID { get; private set; }
        public DateTime LastModificationTime { get; private set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string ISDNNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }

        public void Save()
        {
            LastModificationTime = DateTime.Now;
            _folder.Items.Save(this);
        }

        public void Delete()
        {
            _folder.Delete(this);
        }
    }

    public class Explorer
    {
    }

    public class Inspector
    {
    }
}
