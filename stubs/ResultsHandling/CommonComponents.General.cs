// Stand-in for the suite's CalroVex.CommonComponents.General library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>The kind of value a scalar holds.</summary>
    public enum ScalarValueKind
    {
        /// <summary>No value has been set.</summary>
        None = 0,

        /// <summary>A text value.</summary>
        String,

        /// <summary>A whole number.</summary>
        Int,

        /// <summary>A floating-point number.</summary>
        Double,

        /// <summary>A true/false value.</summary>
        Bool
    }

    /// <summary>One named value of a results file, zone or sample (a scalar), identified by a Guid. It holds a text, whole-number, floating-point or true/false value, and reads it back converted to the type asked for.</summary>
    public class Scalar
    {
        /// <summary>Creates a scalar with no value.</summary>
        public Scalar(Guid id)
        {
            Id = id;
        }

        /// <summary>The scalar's identity (one of the ScalarIds or ThermalScalarIds fields).</summary>
        public Guid Id { get; }

        /// <summary>The kind of the value held.</summary>
        public ScalarValueKind Kind { get; private set; }

        /// <summary>The value held: a string, int, double or bool, or null when none is set.</summary>
        public object Value { get; private set; }

        /// <summary>Sets a text value.</summary>
        public void SetValue(string value)
        {
            Set(ScalarValueKind.String, value);
        }

        /// <summary>Sets a whole-number value.</summary>
        public void SetValue(int value)
        {
            Set(ScalarValueKind.Int, value);
        }

        /// <summary>Sets a floating-point value.</summary>
        public void SetValue(double value)
        {
            Set(ScalarValueKind.Double, value);
        }

        /// <summary>Sets a true/false value.</summary>
        public void SetValue(bool value)
        {
            Set(ScalarValueKind.Bool, value);
        }

        /// <summary>Sets a numeric value (stored as a floating-point number).</summary>
        public void SetNumericValue(double value)
        {
            Set(ScalarValueKind.Double, value);
        }

        /// <summary>Returns the value as a whole number: 0 when none is set, 1/0 for true/false, numbers rounded, text parsed in the invariant culture.</summary>
        public int GetInt()
        {
            return Value == null ? 0 : Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>Returns the value as a floating-point number: NaN when none is set.</summary>
        public double GetDouble()
        {
            return Value == null ? double.NaN : Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>Returns the value as a single-precision number: NaN when none is set.</summary>
        public float GetFloat()
        {
            return (float)GetDouble();
        }

        /// <summary>Returns the value as text ("" when none is set; numbers in the invariant culture).</summary>
        public string GetString()
        {
            return Format(Kind, Value);
        }

        /// <summary>Returns the value as a true/false value: false when none is set, numbers true when not 0, text parsed ("True"/"False").</summary>
        public bool GetBool()
        {
            return Value != null && Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets the value from its kind and its text as GetString gives it.</summary>
        public void SetFromText(ScalarValueKind kind, string text)
        {
            switch (kind)
            {
                case ScalarValueKind.String:
                    SetValue(text);
                    break;
                case ScalarValueKind.Int:
                    SetValue(int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case ScalarValueKind.Double:
                    SetValue(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
                    break;
                case ScalarValueKind.Bool:
                    SetValue(bool.Parse(text));
                    break;
                default:
                    Set(ScalarValueKind.None, null);
                    break;
            }
        }

        internal Scalar Copy()
        {
            Scalar copy = new SuperValue(Id);
            copy.Set(Kind, Value);
            return copy;
        }

        private void Set(ScalarValueKind kind, object value)
        {
            Kind = value == null ? ScalarValueKind.None : kind;
            Value = value;
        }

        private static string Format(ScalarValueKind kind, object value)
        {
            switch (kind)
            {
                case ScalarValueKind.Double:
                    return ((double)value).ToString("R", CultureInfo.InvariantCulture);
                case ScalarValueKind.None:
                    return "";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>A scalar of any value kind: the kind of scalar that buckets hold.</summary>
    public class SuperValue : Scalar
    {
        /// <summary>Creates a scalar with no value.</summary>
        public SuperValue(Guid id)
            : base(id)
        {
        }
    }

    /// <summary>A set of scalars keyed by their identity. Reading a scalar that is not there adds it (with no value), so a value can be set through the indexer straight away.</summary>
    public class ScalarBucket
    {
        private readonly Dictionary<Guid, Scalar> _scalars = new Dictionary<Guid, Scalar>();
        private readonly List<Guid> _order = new List<Guid>();

        /// <summary>The scalar with this identity; added, with no value, when the bucket lacks it.</summary>
        public Scalar this[Guid id]
        {
            get
            {
                Scalar scalar;
                return _scalars.TryGetValue(id, out scalar) ? scalar : Add(id);
            }
        }

        /// <summary>The scalars in the order they were added.</summary>
        public IEnumerable<Scalar> Scalars
        {
            get
            {
                foreach (Guid id in _order)
                {
                    yield return _scalars[id];
                }
            }
        }

        /// <summary>Whether the bucket holds a scalar with this identity.</summary>
        public bool Contains(Guid id)
        {
            return _scalars.ContainsKey(id);
        }

        /// <summary>Adds a scalar with this identity and no value, and returns it; when the bucket holds one already, returns that one unchanged.</summary>
        public Scalar Add(Guid id)
        {
            Scalar scalar;
            if (!_scalars.TryGetValue(id, out scalar))
            {
                scalar = new SuperValue(id);
                _scalars.Add(id, scalar);
                _order.Add(id);
            }

            return scalar;
        }

        internal ScalarBucket Copy()
        {
            ScalarBucket copy = new ScalarBucket();
            foreach (Scalar scalar in Scalars)
            {
                copy._scalars.Add(scalar.Id, scalar.Copy());
                copy._order.Add(scalar.Id);
            }

            return copy;
        }
    }

    /// <summary>The scalars of a results file, zone or sample. The stand-in keeps them all in one bucket.</summary>
    public class ScalarPool
    {
        /// <summary>Creates a pool with an empty main bucket.</summary>
        public ScalarPool()
        {
            MainBucket = new ScalarBucket();
        }

        /// <summary>The bucket that holds the pool's scalars.</summary>
        public ScalarBucket MainBucket { get; private set; }

        /// <summary>The scalar with this identity in the main bucket (added, with no value, when missing).</summary>
        public Scalar this[Guid id]
        {
            get { return MainBucket[id]; }
        }

        /// <summary>Whether the pool holds a scalar with this identity.</summary>
        public bool ContainsScalar(Guid id)
        {
            return MainBucket.Contains(id);
        }

        internal ScalarPool Copy()
        {
            return new ScalarPool { MainBucket = MainBucket.Copy() };
        }
    }

    /// <summary>Argument checks that throw when a check fails.</summary>
    public static class CheckParameter
    {
        /// <summary>Throws ArgumentNullException when the value is null.</summary>
        public static void ForNull(object value, string parameterName = null)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName ?? "value");
            }
        }

        /// <summary>Throws ArgumentException when the result of an "as" cast is null, that is when the object was not of the type asked for.</summary>
        public static void ForAsFailure(object castResult, string parameterName = null)
        {
            if (castResult == null)
            {
                throw new ArgumentException("The object is not of the expected type.", parameterName ?? "value");
            }
        }
    }

    /// <summary>A float that raises PropertyChanged when it changes, so a view can bind to it.</summary>
    public class FloatPropertyChangeWrapper : INotifyPropertyChanged
    {
        private float _float;

        /// <summary>Raised when Float changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The wrapped value.</summary>
        public float Float
        {
            get
            {
                return _float;
            }

            set
            {
                if (_float.Equals(value))
                {
                    return;
                }

                _float = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Float)));
            }
        }
    }

    /// <summary>Identities of the scalars common to all instruments.</summary>
    public static class ScalarIds
    {
        /// <summary>A text scalar with no particular meaning (what a graph shows when there is nothing else).</summary>
        public static readonly Guid GenericString = new Guid("879b89a8-efc8-4b26-a80c-2ef066dca888");

        /// <summary>Whether exothermic heat flow is plotted downwards (bool).</summary>
        public static readonly Guid IsExothermDown = new Guid("4bdc9cd1-77db-44b3-a04c-fc11cc621876");

        /// <summary>The pan type of a thermal sample (text).</summary>
        public static readonly Guid ThermalPanType = new Guid("b0d651fd-6f74-4a29-b1b7-a0b03e903d84");

        /// <summary>The mass of the reference pan of a thermal sample.</summary>
        public static readonly Guid ThermalReferencePanMass = new Guid("51ddd31f-2273-40ac-a969-8d02fcd77724");

        /// <summary>The tray position of the reference pan of a thermal sample.</summary>
        public static readonly Guid ThermalReferencePanNumber = new Guid("8d76bd3f-ebb5-40ef-b542-c9ed19d9db2e");

        /// <summary>The mass of the sample pan of a thermal sample.</summary>
        public static readonly Guid ThermalSamplePanMass = new Guid("fbadc759-69e4-4ae7-b1f0-1067036cbdf7");

        /// <summary>The tray position of the sample pan of a thermal sample.</summary>
        public static readonly Guid ThermalSamplePanNumber = new Guid("497b150d-8164-4aa9-a63a-c5028dcf0380");

        /// <summary>The size (mass) of a thermal sample.</summary>
        public static readonly Guid ThermalSampleSize = new Guid("3d26f5ba-3da4-47d1-989e-38c73959b4de");
    }

    /// <summary>Extensions for doubles.</summary>
    public static class DoubleExtensions
    {
        /// <summary>Values whose size is below this count as zero.</summary>
        public const double ZeroTolerance = 1e-12;

        /// <summary>Whether the value is zero within ZeroTolerance (NaN is not).</summary>
        public static bool IsZeroish(this double value)
        {
            return Math.Abs(value) < ZeroTolerance;
        }
    }
}
