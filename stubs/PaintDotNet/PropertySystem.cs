// Stand-in for the PaintDotNet host API: not the host's own code, only what the plug-ins call,
// written from those calls. Settings that know their default and their range.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    public abstract class Property
    {
        private object value;

        protected Property(object name, object defaultValue)
        {
            Name = name.ToString();
            DefaultValue = defaultValue;
            value = defaultValue;
        }

        public string Name { get; }

        public object DefaultValue { get; }

        /// <summary>
        /// A value of another type or outside the range is refused.
        /// </summary>
        public object Value
        {
            get { return value; }
            set
            {
                if (!IsValid(value))
                {
                    throw new ArgumentOutOfRangeException(Name, value, "not a valid value of " + Name + " " + Range);
                }
                this.value = value;
            }
        }

        public abstract string Range { get; }

        protected abstract bool IsValid(object newValue);

        public Property Clone()
        {
            return (Property)MemberwiseClone();
        }
    }

    public class Property<T> : Property
    {
        protected Property(object name, T defaultValue)
            : base(name, defaultValue)
        {
        }

        public new T Value
        {
            get { return (T)base.Value; }
            set { base.Value = value; }
        }

        public override string Range
        {
            get { return "(" + typeof(T).Name + ")"; }
        }

        protected override bool IsValid(object newValue)
        {
            return newValue is T;
        }
    }

    public class ScalarProperty<T> : Property<T>
        where T : IComparable<T>
    {
        protected ScalarProperty(object name, T defaultValue, T minValue, T maxValue)
            : base(name, defaultValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public T MinValue { get; }

        public T MaxValue { get; }

        public override string Range
        {
            get { return "(" + MinValue + " to " + MaxValue + ")"; }
        }

        protected override bool IsValid(object newValue)
        {
            return base.IsValid(newValue) && ((T)newValue).CompareTo(MinValue) >= 0 && ((T)newValue).CompareTo(MaxValue) <= 0;
        }
    }

    public sealed class Int32Property : ScalarProperty<int>
    {
        public Int32Property(object name, int defaultValue, int minValue, int maxValue)
            : base(name, defaultValue, minValue, maxValue)
        {
        }
    }

    public sealed class DoubleProperty : ScalarProperty<double>
    {
        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue)
            : base(name, defaultValue, minValue, maxValue)
        {
        }
    }

    public sealed class BooleanProperty : Property<bool>
    {
        public BooleanProperty(object name, bool defaultValue)
            : base(name, defaultValue)
        {
        }
    }

    public sealed class DoubleVectorProperty : Property<Pair<double, double>>
    {
        public DoubleVectorProperty(object name, Pair<double, double> defaultValue, Pair<double, double> minValues, Pair<double, double> maxValues)
            : base(name, defaultValue)
        {
            MinValues = minValues;
            MaxValues = maxValues;
        }

        public Pair<double, double> MinValues { get; }

        public Pair<double, double> MaxValues { get; }

        public override string Range
        {
            get { return "(" + MinValues + " to " + MaxValues + ")"; }
        }

        protected override bool IsValid(object newValue)
        {
            if (!base.IsValid(newValue))
            {
                return false;
            }
            Pair<double, double> pair = (Pair<double, double>)newValue;
            return pair.First >= MinValues.First && pair.First <= MaxValues.First
                && pair.Second >= MinValues.Second && pair.Second <= MaxValues.Second;
        }
    }

    /// <summary>
    /// A choice among fixed values, such as the items of an enum.
    /// </summary>
    public sealed class StaticListChoiceProperty : Property
    {
        private StaticListChoiceProperty(object name, object[] valueChoices, object defaultValue)
            : base(name, defaultValue)
        {
            ValueChoices = valueChoices;
        }

        public object[] ValueChoices { get; }

        public override string Range
        {
            get { return "(" + string.Join(", ", ValueChoices) + ")"; }
        }

        public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultValue, bool isReadOnly)
            where TEnum : struct
        {
            // The isReadOnly argument is ignored and the property stays settable, whereas
            // Paint.NET marks a property made this way as read-only.
            return new StaticListChoiceProperty(name, Enum.GetValues(typeof(TEnum)).Cast<object>().ToArray(), defaultValue);
        }

        protected override bool IsValid(object newValue)
        {
            return Array.IndexOf(ValueChoices, newValue) >= 0;
        }
    }

    public class PropertyCollection : IEnumerable<Property>
    {
        private readonly List<Property> properties;

        public PropertyCollection(IEnumerable<Property> properties)
        {
            this.properties = properties.ToList();
        }

        public Property this[object propertyName]
        {
            get
            {
                Property property = properties.Find(p => p.Name == propertyName.ToString());
                if (property == null)
                {
                    throw new ArgumentException("there is no setting named " + propertyName);
                }
                return property;
            }
        }

        public PropertyCollection Clone()
        {
            return new PropertyCollection(properties.Select(p => p.Clone()));
        }

        public IEnumerator<Property> GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
