using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renvenor.BRAVEBEX.Common.GUI
{
    /// <summary>
    /// A PropertyGrid that shows its Item collection of custom properties as the properties of
    /// the object it edits.
    /// </summary>
    public class PropertyGridEx : PropertyGrid
    {
        #region Data
        private readonly CustomPropertyCollection item = new CustomPropertyCollection();
        #endregion

        #region Properties
        /// <summary>
        /// The custom properties shown; Refresh shows them after a change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomPropertyCollection Item
        {
            get { return item; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the Item collection again as it is now.
        /// </summary>
        public override void Refresh()
        {
            SelectedObject = item;
            base.Refresh();
        }

        /// <summary>
        /// Commits a value still being typed into the selected property; a text its converter
        /// cannot turn into a value is left uncommitted and the property keeps its value.
        /// </summary>
        public void EndEdit()
        {
            GridItem selected = SelectedGridItem;
            TextBox edit = FindEditBox(this);
            if (SelectedObject == null || selected == null || selected.PropertyDescriptor == null || selected.PropertyDescriptor.IsReadOnly || edit == null)
            {
                return;
            }
            PropertyDescriptor descriptor = selected.PropertyDescriptor;
            object value;
            try
            {
                value = descriptor.Converter.ConvertFromString(edit.Text);
            }
            catch (Exception)
            {
                return;
            }
            if (!Equals(value, descriptor.GetValue(SelectedObject)))
            {
                descriptor.SetValue(SelectedObject, value);
                base.Refresh();
            }
        }

        /// <summary>
        /// The visible text box the grid edits a value in; null when there is none.
        /// </summary>
        private static TextBox FindEditBox(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                TextBox edit = child as TextBox;
                if (edit == null)
                {
                    edit = FindEditBox(child);
                }
                if (edit != null && edit.Visible)
                {
                    return edit;
                }
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// One property shown by PropertyGridEx.
    /// </summary>
    public class CustomProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public bool IsReadOnly { get; set; }
        public Type Type { get; set; }

        public CustomProperty(string name, object value, Type type, bool isReadOnly)
        {
            Name = name;
            Value = value;
            Type = type;
            IsReadOnly = isReadOnly;
        }
    }

    /// <summary>
    /// The custom properties of a PropertyGridEx, described to the grid as properties of their
    /// own.
    /// </summary>
    public class CustomPropertyCollection : List<CustomProperty>, ICustomTypeDescriptor
    {
        #region ICustomTypeDescriptor
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            foreach (CustomProperty property in this)
            {
                properties.Add(new CustomPropertyDescriptor(property));
            }
            return properties;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        #endregion
    }

    /// <summary>
    /// Describes one CustomProperty: its name, the type of its value, and whether it is read-only.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly CustomProperty property;

        public CustomPropertyDescriptor(CustomProperty property)
            : base(property.Name, null)
        {
            this.property = property;
        }

        public override Type ComponentType
        {
            get { return typeof(CustomPropertyCollection); }
        }

        public override bool IsReadOnly
        {
            get { return property.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return property.Type; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return property.Value;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value)
        {
            property.Value = value;
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
