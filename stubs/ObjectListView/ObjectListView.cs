// Stand-in for ObjectListView (BrightIdeasSoftware), which no registry serves: a ListView in
// Details view over a list of objects, one row each. A column's text comes from its AspectGetter,
// else from the row object's property or field named by its AspectName; its image is the one of
// the SmallImageList whose key its ImageGetter returns.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// The list fills its rows once in SetObjects from each column's getters and paints every cell
    /// itself, drawing the image before the text and cutting long text off with an ellipsis.
    /// </summary>
    public delegate object AspectGetterDelegate(object rowObject);

    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public AspectGetterDelegate AspectGetter { get; set; }

        public ImageGetterDelegate ImageGetter { get; set; }

        internal string GetText(object rowObject)
        {
            object value = null;
            if (AspectGetter != null)
            {
                value = AspectGetter(rowObject);
            }
            else if (!string.IsNullOrEmpty(AspectName))
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                // AspectName must name one public instance property or field; a dotted path such
                // as "A.B" finds neither and leaves the cell empty, unlike ObjectListView, which
                // follows such member chains.
                PropertyInfo property = rowObject.GetType().GetProperty(AspectName, flags);
                FieldInfo field = property == null ? rowObject.GetType().GetField(AspectName, flags) : null;
                value = property != null ? property.GetValue(rowObject) : field?.GetValue(rowObject);
            }
            return value?.ToString() ?? string.Empty;
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        public ObjectListView()
        {
            OwnerDraw = true;
            FullRowSelect = true;
        }

        /// <summary>
        /// Every column, shown or not.
        /// </summary>
        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();

        public bool CellEditUseWholeCell { get; set; }

        public OLVListItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as OLVListItem : null; }
        }

        /// <summary>
        /// Shows the objects, one row each, in place of the rows shown before.
        /// </summary>
        public void SetObjects(IEnumerable collection)
        {
            BeginUpdate();
            Items.Clear();
            foreach (object rowObject in collection ?? new object[0])
            {
                OLVListItem item = new OLVListItem(rowObject);
                foreach (ColumnHeader column in Columns)
                {
                    string text = (column as OLVColumn)?.GetText(rowObject) ?? string.Empty;
                    if (column.Index == 0)
                        item.Text = text;
                    else
                        item.SubItems.Add(text);
                }
                Items.Add(item);
            }
            EndUpdate();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            bool selected = e.Item.Selected;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);

            Rectangle bounds = e.Bounds;
            string key = (Columns[e.ColumnIndex] as OLVColumn)?.ImageGetter?.Invoke(((OLVListItem)e.Item).RowObject) as string;
            if (key != null && SmallImageList != null && SmallImageList.Images.ContainsKey(key))
            {
                Image image = SmallImageList.Images[key];
                e.Graphics.DrawImage(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2);
                bounds = new Rectangle(bounds.X + image.Width + 4, bounds.Y, bounds.Width - image.Width - 4, bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, bounds, selected ? SystemColors.HighlightText : ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawSubItem(e);
        }
    }
}
