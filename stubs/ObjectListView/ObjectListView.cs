// A small replacement for the ObjectListView library (namespace BrightIdeasSoftware), written for this project.
// It has only the members the program uses: a plain ListView that shows one row per object, each cell
// read by reflection from the column's AspectName, and the first column's ImageGetter as the row image.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public bool HeaderCheckBox { get; set; }
        public bool HeaderCheckBoxUpdatesRowCheckBoxes { get; set; }
        public int MaximumWidth { get; set; }
        public int ButtonMaxWidth { get; set; }
        public string HeaderImageKey { get; set; }
        public string ImageAspectName { get; set; }
        public string ToolTipText { get; set; }
        public bool FillsFreeSpace { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }

        public string GetText(object rowObject)
        {
            if (rowObject == null || string.IsNullOrEmpty(this.AspectName))
            {
                return "";
            }
            Type type = rowObject.GetType();
            // Only a public property or field named exactly by AspectName is read here;
            // ObjectListView also follows dotted paths and calls parameterless methods, which give
            // an empty cell in this stub.
            PropertyInfo property = type.GetProperty(this.AspectName, BindingFlags.Public | BindingFlags.Instance);
            object value;
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                value = property.GetValue(rowObject, null);
            }
            else
            {
                FieldInfo field = type.GetField(this.AspectName, BindingFlags.Public | BindingFlags.Instance);
                value = field != null ? field.GetValue(rowObject) : null;
            }
            return value == null ? "" : value.ToString();
        }
    }

    public class ObjectListView : ListView
    {
        public enum ColumnSelectBehaviour
        {
            Submenu
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public Color AlternateRowBackColor { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public Color UnfocusedSelectedBackColor { get; set; }
        public Color UnfocusedSelectedForeColor { get; set; }
        public bool CellEditTabChangesRows { get; set; }
        public bool CellEditUseWholeCell { get; set; }
        public bool HeaderWordWrap { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseSubItemCheckBoxes { get; set; }
        public bool HeaderUsesThemes { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool UseFiltering { get; set; }
        public int RowHeight { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }

        // Rows are always real ListViewItems; the designer's VirtualMode = true is kept but not passed on.
        public new bool VirtualMode { get; set; }

        public object SelectedObject
        {
            get { return this.SelectedItems.Count > 0 ? this.SelectedItems[0].Tag : null; }
        }

        public void ClearObjects()
        {
            this.Items.Clear();
        }

        public void AddObjects(ICollection modelObjects)
        {
            this.BeginUpdate();
            try
            {
                foreach (object modelObject in modelObjects)
                {
                    this.AddObject(modelObject);
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        public void AddObject(object modelObject)
        {
            ListViewItem item = new ListViewItem();
            item.Tag = modelObject;
            this.FillItem(item);
            this.Items.Add(item);
        }

        public void RefreshObject(object modelObject)
        {
            foreach (ListViewItem item in this.Items)
            {
                if (Equals(item.Tag, modelObject))
                {
                    this.FillItem(item);
                }
            }
        }

        public int GetItemCount()
        {
            return this.Items.Count;
        }

        private void FillItem(ListViewItem item)
        {
            object rowObject = item.Tag;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                OLVColumn column = this.Columns[i] as OLVColumn;
                string text = column != null ? column.GetText(rowObject) : "";
                if (i == 0)
                {
                    item.Text = text;
                }
                else if (i < item.SubItems.Count)
                {
                    item.SubItems[i].Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            // Only the first column's ImageGetter is used in this stub, and only an int or string
            // result sets the row image; ObjectListView can also show images on sub-item columns.
            OLVColumn first = this.Columns.Count > 0 ? this.Columns[0] as OLVColumn : null;
            object image = first != null && first.ImageGetter != null ? first.ImageGetter(rowObject) : null;
            if (image is int index)
            {
                item.ImageIndex = index;
            }
            else if (image is string key)
            {
                item.ImageKey = key;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.View != View.Details)
            {
                return;
            }
            OLVColumn fill = null;
            int used = 0;
            foreach (ColumnHeader column in this.Columns)
            {
                if (fill == null && column is OLVColumn olv && olv.FillsFreeSpace)
                {
                    fill = olv;
                }
                else
                {
                    used += column.Width;
                }
            }
            if (fill != null)
            {
                fill.Width = Math.Max(30, this.ClientSize.Width - used);
            }
        }
    }

    public class FastObjectListView : ObjectListView, ISupportInitialize
    {
        public void BeginInit()
        {
            this.BeginUpdate();
        }

        public void EndInit()
        {
            this.EndUpdate();
        }
    }
}
