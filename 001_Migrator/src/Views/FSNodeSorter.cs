/*
 * Orders tree nodes by their Text using culture-sensitive String.Compare. Non-TreeNode arguments
 * and comparison exceptions both count as equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Migrator.Views
{
  public class FSNodeSorter : IComparer
  {
    public int Compare(object x, object y)
    {
      TreeNode tx = x as TreeNode;
      TreeNode ty = y as TreeNode;

      if (tx == null || ty == null)
      {
        return 0;
      }
      try
      {
        return String.Compare(tx.Text, ty.Text);
      }
      catch (Exception)
      {
        return 0;
      }
    }
  }
}
