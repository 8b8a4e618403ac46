/*
 * A modal dialog that lets the user pick one or several SharePoint taxonomy terms from a tree that
 * loads on demand. The constructor adds a root node labelled with the start field's text, then one
 * node per first-level term, each with an empty placeholder child so the expand sign shows.
 * Expanding a term node swaps the placeholder for that term's children, fetched through the shared
 * ClientContext in one round trip. In single-value mode the selected node is the result. In
 * multi-value mode checkboxes appear and OK gathers every checked node below the root. Callers
 * read the result through GetSelectedTerm or GetSelectedTerms after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;


namespace Migrator.TermStoreBrowser {
    public class TermsBrowser : Form {
        /// <summary>
        /// The add order at construction fixes the indices used everywhere: 0 is the term-set icon,
        /// used for the root, and 1 is the term icon.
        /// </summary>
        ImageList m_imageList;

        ClientContext m_ClientCtx;
        Term m_selectedTerm;

        /// <summary>
        /// Refilled only when OK is pressed in multi-value mode, so otherwise it stays the empty
        /// list created in the constructor.
        /// </summary>
        List<Term> m_selectedTerms;
        bool m_bMultiValue;

        private IContainer components;
        private GroupBox m_grpBoxTermTree;
        private TreeView m_termsTreeView;
        private Button m_btnCancel;
        private Button m_btnOk;

        public TermsBrowser(ClientContext clientCtx,
            Object startField,
            List<Term> lstFirstLevelTerms,
            bool bMultiValue) {
            InitializeComponent();

            m_imageList = new ImageList();
            Icon termsetIcon = new Icon(
                typeof(TermsBrowser), "term-set.ico");
            Icon termIcon = new Icon(
                typeof(TermsBrowser), "tag-icon.ico");
            m_imageList.Images.Add(termsetIcon);
            m_imageList.Images.Add(termIcon);
            // OK stays disabled until AfterSelect sees a node below the root.
            m_btnOk.Enabled = false;
            this.m_ClientCtx = clientCtx;
            m_selectedTerms = new List<Term>();
            this.m_bMultiValue = bMultiValue;
            //initialize the tree
            InitTree(startField,
                lstFirstLevelTerms, bMultiValue);
        }

        public Term GetSelectedTerm() {
            return m_selectedTerm;
        }
        public List<Term> GetSelectedTerms() {
            return m_selectedTerms;
        }
        private void InitTree(Object startField,
            List<Term> lstFirstLevelTerms, bool bMultiValue) {
            m_termsTreeView.CheckBoxes = bMultiValue;
            m_termsTreeView.ImageList = m_imageList;
            // The root is a plain TreeNode at Level 0, not a TermStoreNode, which is why every
            // handler skips level 0 before casting or reading Tag.
            TreeNode sspRootNode = m_termsTreeView.Nodes.Add(startField.ToString());
            sspRootNode.ImageIndex = 0;
            sspRootNode.SelectedImageIndex = 0;
            foreach (Term term in lstFirstLevelTerms) {
                TermStoreNode tsNode = new TermStoreNode(term);
                sspRootNode.Nodes.Add(tsNode);
                tsNode.ImageIndex = 1;
                tsNode.SelectedImageIndex = 1;
                // Placeholder child that makes the expand sign appear. BeforeExpand removes it
                // before loading the real children.
                TreeNode tnFake = new TreeNode();
                tsNode.Nodes.Add(tnFake);
            }
        }

        private void m_termsTreeView_BeforeExpand(object sender,
            TreeViewCancelEventArgs e) {
            TreeView tv = (TreeView)sender;
            TreeNode parentNode = e.Node;
            if (parentNode == null || tv == null) {
                return;
            }
            // Selecting the node being expanded also fires AfterSelect, so expanding a term
            // enables OK and records it as the selected term.
            tv.SelectedNode = parentNode;
            // Level > 0 keeps the root out, so the cast to TermStoreNode below only sees term
            // nodes.
            if (parentNode.Nodes.Count > 0 && parentNode.Level > 0) {
                TermStoreNode node = (TermStoreNode)parentNode;
                // IsLoaded stops later expansions from removing a real child and loading the
                // children twice.
                if (node.IsLoaded == false) {
                    parentNode.Nodes[0].Remove();
                    LoadChildrenTerms(node);
                }
            }
        }

        private void LoadChildrenTerms(TermStoreNode parentNode) {
            if (parentNode == null) {
                return;
            }
            try {
                Cursor.Current = Cursors.WaitCursor;
                Term term = (Term)parentNode.Tag;
                //load short info for terms
                m_ClientCtx.Load(term.Terms);
                // Runs synchronously on the UI thread, so the dialog is unresponsive until the
                // server answers. The wait cursor covers that time.
                m_ClientCtx.ExecuteQuery();

                foreach (Term termItem in term.Terms) {
                    //Creating new node for each leaf found
                    TermStoreNode termNode = new TermStoreNode(termItem);
                    termNode.ImageIndex = 1;
                    termNode.SelectedImageIndex = 1;
                    //adding new node
                    parentNode.Nodes.Add(termNode);
                    //inserting for each new node an invisible control to obtain the [+/-] sign
                    TreeNode nodeFake = new TreeNode();
                    termNode.Nodes.Add(nodeFake);
                }
                // Set only after all children are added. If the query fails, the flag stays false
                // and the next expansion retries.
                parentNode.IsLoaded = true;
            } catch (Exception ex) {
                // Put the placeholder back so the node can be expanded again to retry.
                parentNode.Nodes.Clear();
                parentNode.Nodes.Add(new TreeNode());
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void m_btnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_btnOk_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
            if (m_bMultiValue) {
                // Rebuilds the list from the whole tree, replacing anything gathered earlier. In
                // single-value mode only m_selectedTerm carries the result.
                m_selectedTerms = CheckedTerms(this.m_termsTreeView.Nodes);
            }
            Close();
        }

        private void m_termsTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
            TreeView tv = (TreeView)sender;
            TreeNode node = e.Node;
            if (node == null || tv == null) {
                return;
            }
            // make sure is not selected a root node
            if (node.Level > 0) {
                m_btnOk.Enabled = true;
                // This also runs in multi-value mode, so m_selectedTerm always holds the last
                // selected term node.
                m_selectedTerm = (Term)node.Tag;
            } else {
                m_selectedTerm = null;
                m_btnOk.Enabled = false;
            }
        }

        private void m_termsTreeView_AfterCheck(object sender, TreeViewEventArgs e) {
            TreeView tv = (TreeView)sender;
            TreeNode node = e.Node;

            if (node == null || tv == null) {
                return;
            }
            //select only the checked node
            if (node.Level > 0) {
                // Checking a term node selects it, and that selection enables OK through
                // AfterSelect. Checking the root changes nothing.
                tv.SelectedNode = node;
            }
        }
        /// <summary>
        /// Walks the tree depth-first, listing a parent before its descendants. For example,
        /// checked term A with checked child A1 under the root gives [A, A1].
        /// </summary>
        private List<Term> CheckedTerms(TreeNodeCollection theNodes) {
            List<Term> lstTerms = new List<Term>();
            if (theNodes == null) return lstTerms;
            foreach (TreeNode node in theNodes) {
                if (node.Checked && node.Level > 0) {
                    lstTerms.Add((node.Tag as Term));
                }
                lstTerms.AddRange(CheckedTerms(node.Nodes));
            }
            return lstTerms;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.m_grpBoxTermTree = new System.Windows.Forms.GroupBox();
            this.m_termsTreeView = new System.Windows.Forms.TreeView();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_grpBoxTermTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxTermTree
            // 
            this.m_grpBoxTermTree.Controls.Add(this.m_termsTreeView);
            this.m_grpBoxTermTree.Location = new System.Drawing.Point(13, 13);
            this.m_grpBoxTermTree.Name = "m_grpBoxTermTree";
            this.m_grpBoxTermTree.Size = new System.Drawing.Size(439, 300);
            this.m_grpBoxTermTree.TabIndex = 0;
            this.m_grpBoxTermTree.TabStop = false;
            // 
            // m_termsTreeView
            // 
            this.m_termsTreeView.HideSelection = false;
            this.m_termsTreeView.Location = new System.Drawing.Point(7, 19);
            this.m_termsTreeView.Name = "m_termsTreeView";
            this.m_termsTreeView.Size = new System.Drawing.Size(426, 275);
            this.m_termsTreeView.TabIndex = 0;
            this.m_termsTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_termsTreeView_AfterCheck);
            this.m_termsTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_termsTreeView_BeforeExpand);
            this.m_termsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_termsTreeView_AfterSelect);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(242, 325);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(98, 23);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(347, 325);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(98, 23);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "Add to the List";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // TermsBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(464, 360);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_grpBoxTermTree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TermsBrowser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Term Store Browser";
            this.TopMost = true;
            this.m_grpBoxTermTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Tree node that holds its Term in Tag and records whether that term's children have been
    /// fetched.
    /// </summary>
    public class TermStoreNode : TreeNode {
        #region constructors
        public TermStoreNode(Term term) {
            this.Tag = term;
            this.Name = term.Name;
            this.Text = term.Name;
            IsLoaded = false;
        }
        #endregion
        #region properties
        private bool cn;
        public bool IsLoaded { //has the children loaded?
            get {
                return cn;
            }
            set {
                this.cn = value;
            }
        }
        #endregion
    }
}
