using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.Common.GUI;

namespace Renvenor.BRAVEBEX.ConfigEditor
{
    /// <summary>
    /// Settings and grid helpers shared by the editor panels. The parameters cache is the pair of
    /// property grids a grid row was last loaded into: the editing grid and its read-only copy.
    /// </summary>
    public static class GlobalSettings
    {
        #region Data
        private static PropertyGridEx cachedParameters;
        private static PropertyGridEx cachedReadOnlyParameters;
        #endregion

        /// <summary>
        /// The id of the document being edited.
        /// </summary>
        public static int ThreadConfigId { get; set; }

        #region Grid helpers
        /// <summary>
        /// The standard settings of a rules grid: one whole row selected at a time, cells
        /// read-only since edits go through the property grid, rows deletable.
        /// </summary>
        public static void VerifyGridFactorySettings(DataGridView grid)
        {
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = true;
            grid.KeyDown += DeleteCurrentRow;
        }

        /// <summary>
        /// The Delete key removes the current row's object from the grid's list and has the grid
        /// show the list again, which raises RowsRemoved. Mono deletes rows of a data source only
        /// when it is an IBindingList, and the rules are a List.
        /// </summary>
        private static void DeleteCurrentRow(object sender, KeyEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            IList list = grid.DataSource as IList;
            if (e.KeyCode != Keys.Delete || list == null || grid.CurrentRow == null)
            {
                return;
            }
            list.RemoveAt(grid.CurrentRow.Index);
            ((CurrencyManager)grid.BindingContext[list]).Refresh();
            e.Handled = true;
        }

        /// <summary>
        /// Fills the editing grid with one property per bound column of the row (the cell's
        /// value, of the bound property's type), and the read-only grid with the same values, and
        /// keeps both as the parameters cache.
        /// </summary>
        public static void CommonLoadGridRowToProperty(DataGridView grid, PropertyGridEx editGrid, PropertyGridEx readOnlyGrid, int row)
        {
            editGrid.Item.Clear();
            readOnlyGrid.Item.Clear();
            // The type is the bound property's: Mono gives bound cells the ValueType object, which
            // the property grid cannot edit.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(grid.Rows[row].DataBoundItem);
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (string.IsNullOrEmpty(column.DataPropertyName))
                {
                    continue;
                }
                object value = grid.Rows[row].Cells[column.Index].Value;
                Type type = properties[column.DataPropertyName].PropertyType;
                editGrid.Item.Add(new CustomProperty(column.DataPropertyName, value, type, false));
                readOnlyGrid.Item.Add(new CustomProperty(column.DataPropertyName, value, type, true));
            }
            editGrid.Refresh();
            readOnlyGrid.Refresh();
            cachedParameters = editGrid;
            cachedReadOnlyParameters = readOnlyGrid;
        }

        /// <summary>
        /// Writes the editing grid's values back into the object of the grid's current row.
        /// Nothing is written while the editing grid shows no object.
        /// </summary>
        public static void CommonSetGridValuesFromProperty(PropertyGridEx editGrid, DataGridView grid, PropertyGridEx readOnlyGrid)
        {
            if (editGrid.SelectedObject == null || grid.CurrentRow == null)
            {
                return;
            }
            object rowObject = grid.CurrentRow.DataBoundItem;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(rowObject);
            foreach (CustomProperty property in editGrid.Item)
            {
                properties[property.Name].SetValue(rowObject, property.Value);
            }
            grid.InvalidateRow(grid.CurrentRow.Index);
        }

        /// <summary>
        /// Copies the cached editing values into the cached read-only grid and shows them.
        /// </summary>
        public static void CommonTranslateParametersCacheToReadOnly()
        {
            if (cachedParameters == null)
            {
                return;
            }
            cachedReadOnlyParameters.Item.Clear();
            foreach (CustomProperty property in cachedParameters.Item)
            {
                cachedReadOnlyParameters.Item.Add(new CustomProperty(property.Name, property.Value, property.Type, true));
            }
            cachedReadOnlyParameters.Refresh();
        }
        #endregion
    }
}
