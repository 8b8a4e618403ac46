/*
 * A double-buffered list view that shows timestamped action log rows, each with one of three
 * status icons. AddActionLog can be called from any thread: off the UI thread it re-posts itself
 * with BeginInvoke. Each call keeps a blank row at the bottom, trims the oldest row once the count
 * passes 1500, and scrolls to the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Migrator.Common;

namespace Migrator.Views
{
  public class ActionLogView : ListView
  {
    private ImageList _imageList;

    public delegate void ObjectPameterDelegate(object o);

    public ActionLogView()
    {
      _imageList = new ImageList();

      ListViewNF();
      // Columns
      _imageList.Images.Clear();
      Columns.Add("", 20, HorizontalAlignment.Left);
      Columns.Add("Time", 125, HorizontalAlignment.Left);
      Columns.Add("Direction", 60, HorizontalAlignment.Center);
      Columns.Add("Operation", 240, HorizontalAlignment.Left);
      Columns.Add("Status", 120, HorizontalAlignment.Left);
      Columns.Add("Info", 120, HorizontalAlignment.Left);
      Columns.Add("Source", 450, HorizontalAlignment.Left);
      Columns.Add("Target", 350, HorizontalAlignment.Left);

      Icon errorIcon = new Icon(typeof(ActionLogView), "okayLog.ico");
      Icon errorOccurredIcon = new Icon(typeof(ActionLogView), "errorLog.ico");
      Icon warningIcon = new Icon(typeof(ActionLogView), "warningLog.ico");

      // The icons are added in this order so that indexes 0, 1 and 2 match the ImageIndex values
      // AddActionLog assigns for normal, error and warning entries.
      _imageList.Images.Add(errorIcon);
      _imageList.Images.Add(errorOccurredIcon);
      _imageList.Images.Add(warningIcon);
      SmallImageList = _imageList;
    }

    // To remove WM_ERASEBKGND,
    // do not repeatedly enable and clear SetStyle and ControlStyles.
    public void ListViewNF()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint |
                  ControlStyles.OptimizedDoubleBuffer, true);
      // EnableNotifyMessage makes the control pass its messages to OnNotifyMessage, which the
      // override below uses to filter them.
      this.SetStyle(ControlStyles.EnableNotifyMessage, true);
    }

    // To prevent WM_ERASEBKGND,
    // notice WM_ERASEBKGND and through it away.
    protected override void OnNotifyMessage(Message m)
    {
      if ((uint)m.Msg != 0x14)
      { /* 0x14 = WM_ERASEBKGND */
        base.OnNotifyMessage(m);
      }
    }


    /// <summary>
    /// adds an entry to the listView (thread save)
    /// </summary>
    /// <param name="obj"></param>
    public void AddActionLog(object obj)
    {
      // A null argument or any object that is not a LogListEntry is ignored without error. The
      // parameter is typed object so the method matches ObjectPameterDelegate for BeginInvoke.
      if (obj == null) return;
      LogListEntry entry = obj as LogListEntry;
      if (entry == null) return;
      try
      {
        // Off the UI thread, the call is queued with BeginInvoke and returns at once. The entry is
        // then added when this method runs again on the UI thread.
        if (!InvokeRequired)
        {
          this.BeginUpdate();

          // Removes the blank row added by the previous call, so the new entry goes where that row
          // was. An empty list has nothing to remove.
          if (Items != null && Items.Count > 0)
            Items.RemoveAt(Items.Count - 1); // entfernt die letzte leere Zeile
          ListViewItem item = new ListViewItem(new string[] {
            "", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),
            entry.Direction, entry.ActionName, entry.StatusMessage, entry.Info, entry.SourceFolder, entry.TargetFolder
          });

          // An error takes precedence over a warning when both flags are set.
          if (entry.IsError) item.ImageIndex = 1;
          else if (entry.IsWarning) item.ImageIndex = 2;
          else item.ImageIndex = 0;

          Items.Add(item);
          Items.Add(new ListViewItem()); // einfügen einer leeren zeile
          // Only one row is dropped per call, so the count, including the trailing blank row,
          // never grows past 1500.
          if (Items != null && Items.Count > 1500)
            Items.RemoveAt(0); // älteste Zeile wieder entfernen
          this.EndUpdate();
          if (Items != null)
          {
            Update();
            EnsureVisible(Items.Count - 1);
          }
        }
        else
        {
          // if InvokeRequired = true, try to invoke
          this.BeginInvoke(new ObjectPameterDelegate(AddActionLog), new object[] { entry });
        }

      }
      catch (Exception)
      {
      }
    }
  }
}
