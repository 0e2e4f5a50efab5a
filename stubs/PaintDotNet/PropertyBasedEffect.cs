// Stand-in for the PaintDotNet host API: not the host's own code, only what the plug-ins call,
// written from those calls. Effects whose settings are properties, and the description of their
// config UI.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    public enum ControlInfoPropertyNames
    {
        DisplayName,
        Description,
        ShowHeaderLabel,
        ShowResetButton,
        SliderLargeChange,
        SliderSmallChange,
        UpDownIncrement
    }

    public enum PropertyControlType
    {
        Slider,
        AngleChooser
    }

    /// <summary>
    /// How one property is shown: its control's type, the values given to the control, and the
    /// names shown for a choice's values.
    /// </summary>
    public class PropertyControlInfo
    {
        public PropertyControlInfo(Property property)
        {
            Property = property;
            ControlProperties[ControlInfoPropertyNames.DisplayName.ToString()] = property.Name;
        }

        public Property Property { get; }

        public PropertyControlType? ControlType { get; set; }

        public Dictionary<string, object> ControlProperties { get; } = new Dictionary<string, object>();

        public Dictionary<object, string> ValueDisplayNames { get; } = new Dictionary<object, string>();

        /// <summary>
        /// The texts given to the control (display name, header label, description), as the
        /// stand-in shows them.
        /// </summary>
        public string Caption
        {
            get { return string.Join(" - ", ControlProperties.Values.OfType<string>().Where(text => text.Length > 0)); }
        }

        public void SetValueDisplayName(object value, string displayName)
        {
            ValueDisplayNames[value] = displayName;
        }
    }

    public class ControlInfo
    {
        public ControlInfo(PropertyCollection properties)
        {
            Controls = properties.Select(p => new PropertyControlInfo(p)).ToList();
        }

        public List<PropertyControlInfo> Controls { get; }

        public PropertyControlInfo FindControlForPropertyName(object propertyName)
        {
            return Controls.Single(control => control.Property.Name == propertyName.ToString());
        }

        public void SetPropertyControlValue(object propertyName, object controlPropertyName, object value)
        {
            FindControlForPropertyName(propertyName).ControlProperties[controlPropertyName.ToString()] = value;
        }

        public void SetPropertyControlType(object propertyName, PropertyControlType controlType)
        {
            FindControlForPropertyName(propertyName).ControlType = controlType;
        }
    }
}

namespace PaintDotNet.Effects
{
    public class PropertyBasedEffectConfigToken : EffectConfigToken
    {
        public PropertyBasedEffectConfigToken(PropertyCollection properties)
        {
            Properties = properties;
        }

        protected PropertyBasedEffectConfigToken(PropertyBasedEffectConfigToken copyMe)
            : base(copyMe)
        {
            Properties = copyMe.Properties.Clone();
        }

        public PropertyCollection Properties { get; }

        public Property GetProperty(object propertyName)
        {
            return Properties[propertyName];
        }

        public T GetProperty<T>(object propertyName)
            where T : Property
        {
            return (T)Properties[propertyName];
        }

        public override object Clone()
        {
            return new PropertyBasedEffectConfigToken(this);
        }
    }

    /// <summary>
    /// The host's dialog for a property-based effect, in its plainest form: each property's
    /// caption and value, then OK and Cancel. The values are set by the host, not edited here.
    /// </summary>
    public class PropertyBasedEffectConfigDialog : StandInDialog
    {
        private readonly List<Label> values = new List<Label>();

        public PropertyBasedEffectConfigDialog(PropertyCollection properties, ControlInfo configUI)
        {
            ConfigUI = configUI;
            theEffectToken = new PropertyBasedEffectConfigToken(properties);
            foreach (PropertyControlInfo control in configUI.Controls)
            {
                Label value = new Label { AutoSize = true };
                AddRow(control.Caption, value);
                values.Add(value);
            }
            InitDialogFromToken(theEffectToken);
        }

        public ControlInfo ConfigUI { get; }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            List<Property> properties = ((PropertyBasedEffectConfigToken)effectToken).Properties.ToList();
            for (int i = 0; i < values.Count; i++)
            {
                values[i].Text = properties[i].Value.ToString();
            }
        }
    }

    public abstract class PropertyBasedEffect : Effect
    {
        protected PropertyBasedEffect(string name, Image image, string subMenuName, EffectFlags flags)
            : base(name, image, subMenuName, flags)
        {
        }

        protected RenderArgs DstArgs { get; private set; }

        protected RenderArgs SrcArgs { get; private set; }

        protected abstract PropertyCollection OnCreatePropertyCollection();

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            return CreateDefaultConfigUI(props);
        }

        protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props)
        {
            return new ControlInfo(props);
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            PropertyCollection props = OnCreatePropertyCollection();
            return new PropertyBasedEffectConfigDialog(props, OnCreateConfigUI(props)) { Text = Name };
        }

        /// <summary>
        /// A derived effect reads its settings here, then calls this to keep the surfaces.
        /// </summary>
        protected virtual void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            DstArgs = dstArgs;
            SrcArgs = srcArgs;
        }

        protected abstract void OnRender(Rectangle[] rois, int startIndex, int length);

        public sealed override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // Here the settings are read again on every Render call. Paint.NET itself calls
            // OnSetRenderInfo once, when rendering is set up, and its sealed Render then only
            // calls OnRender, which may run many times and on several threads.
            OnSetRenderInfo((PropertyBasedEffectConfigToken)parameters, dstArgs, srcArgs);
            OnRender(rois, startIndex, length);
        }
    }
}
