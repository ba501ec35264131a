// Stand-in for the suite's CalroVex.CommonComponents.ResultsHandler library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>The default variables of graph axes: for each axis number, the variables to plot on it.</summary>
    public class GraphAxisDefaultsCollection
    {
        private readonly List<KeyValuePair<int, Guid>> _entries = new List<KeyValuePair<int, Guid>>();

        /// <summary>Adds a variable to an axis (a variable added twice is listed twice).</summary>
        public void AddVariable(int axis, Guid variable)
        {
            _entries.Add(new KeyValuePair<int, Guid>(axis, variable));
        }

        /// <summary>The variables of an axis, in the order they were added.</summary>
        public List<Guid> GetVariables(int axis)
        {
            return _entries.Where(entry => entry.Key == axis).Select(entry => entry.Value).ToList();
        }
    }

    /// <summary>The views a document made by an analysis opens with.</summary>
    public class ResultsDocDefaultViews
    {
        /// <summary>Standard views and an embedded graph view.</summary>
        public ResultsDocDefaultViews()
            : this(true)
        {
        }

        /// <summary>An embedded graph view, with or without the standard views.</summary>
        public ResultsDocDefaultViews(bool includeStandardViews)
            : this(includeStandardViews, ResultsDocDefaultViewType.EmbeddedGraphView)
        {
        }

        /// <summary>A view of the given type, with or without the standard views.</summary>
        public ResultsDocDefaultViews(bool includeStandardViews, ResultsDocDefaultViewType viewType)
        {
            IncludeStandardViews = includeStandardViews;
            ViewType = viewType;
            AdditionalViews = new List<CalroVex.Utils.AppViewType>();
        }

        /// <summary>Whether the document also opens the suite's standard views.</summary>
        public bool IncludeStandardViews { get; private set; }

        /// <summary>The main view of the document.</summary>
        public ResultsDocDefaultViewType ViewType { get; private set; }

        /// <summary>Further views to open.</summary>
        public List<CalroVex.Utils.AppViewType> AdditionalViews { get; private set; }
    }

    /// <summary>A results file: metadata, a sample, scalars and zones, each zone holding a matrix of data. It saves itself to, and loads from, a plain text format of named sections (see Save).</summary>
    public abstract class ResultsFile : IDisposable
    {
        private const string FileTag = "ResultsFile";

        private readonly List<ResultsZone> _zones = new List<ResultsZone>();
        private Dictionary<string, string> _metadata = new Dictionary<string, string>();
        private Dictionary<string, object> _metadataEx = new Dictionary<string, object>();

        /// <summary>Creates an empty file: no zones, an empty thermal sample, no scalars or metadata.</summary>
        protected ResultsFile()
        {
            Key = new object();
            ScalarPool = new ScalarPool();
            Sample = new SampleThermal();
            FullFileName = "";
        }

        /// <summary>Whether default variables are given to a new zone.</summary>
        public enum AddDefaultVariables
        {
            /// <summary>The new zone starts with no variables.</summary>
            None = 0,

            /// <summary>The new zone starts with the variables of the file's last zone.</summary>
            UseExisting
        }

        /// <summary>The lock that guards the file's contents.</summary>
        public object Key { get; private set; }

        /// <summary>The number of zones.</summary>
        public int Count
        {
            get { return _zones.Count; }
        }

        /// <summary>The zone at an index.</summary>
        public ResultsZone this[int index]
        {
            get { return _zones[index]; }
        }

        /// <summary>The file's scalars.</summary>
        public ScalarPool ScalarPool { get; private set; }

        /// <summary>The sample of the run. The stand-in's results files are all thermal-analysis files, so it is a SampleThermal.</summary>
        public Sample Sample { get; private set; }

        /// <summary>The document that shows the file (set by the host), or null.</summary>
        public CalroVex.Utils.IAppDoc Doc { get; set; }

        /// <summary>The file's text metadata. Derived classes may add entries when it is read.</summary>
        public virtual Dictionary<string, string> Metadata
        {
            get { return _metadata; }
        }

        /// <summary>The file's metadata of any type (only string and byte[] values are saved).</summary>
        public Dictionary<string, object> MetadataEx
        {
            get { return _metadataEx; }
        }

        /// <summary>The full file name ("" for a file never saved or loaded; analyses propose a name with an "[override]" prefix).</summary>
        public string FullFileName { get; set; }

        /// <summary>The file name without folder and extension.</summary>
        public string Name
        {
            get
            {
                string name = FullFileName ?? "";
                int folderEnd = name.LastIndexOfAny(new[] { '\\', '/' });
                if (folderEnd >= 0)
                {
                    name = name.Substring(folderEnd + 1);
                }

                int extensionStart = name.LastIndexOf('.');
                return extensionStart > 0 ? name.Substring(0, extensionStart) : name;
            }
        }

        /// <summary>The kind of instrument the file comes from.</summary>
        public InstrumentType InstrumentType { get; protected set; }

        /// <summary>Whether Dispose has run.</summary>
        public bool AlreadyDisposed { get; private set; }

        /// <summary>The object type id of the file class (0 unless a derived class gives one).</summary>
        protected virtual short ObjectTypeId
        {
            get { return 0; }
        }

        /// <summary>Loads a file that Save wrote: creates an object of the type named on the first line, gives it to attach (the host makes its document there), reads the generic sections and then the derived class's sections (ReadSections), makes each zone's data consistent (MakeDataConsistent) and completes the reload (CompleteReloadData). FullFileName becomes the path.</summary>
        public static ResultsFile Load(string path, Action<ResultsFile> attach = null)
        {
            Dictionary<string, List<string[]>> sections;
            string typeName;
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
            {
                string[] header = SplitRow(reader.ReadLine() ?? "");
                if (header.Length != 2 || header[0] != FileTag)
                {
                    throw new InvalidDataException("Not a results file: " + path);
                }

                typeName = header[1];
                sections = ReadAllSections(reader);
            }

            Type type = FindType(typeName);
            if (type == null || !typeof(ResultsFile).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new InvalidDataException("Unknown results file type: " + typeName);
            }

            ResultsFile file = (ResultsFile)Activator.CreateInstance(type, true);
            attach?.Invoke(file);
            lock (file.Key)
            {
                file.ReadGenericSections(sections);
                file.ReadSections(sections);
                file.FullFileName = path;
            }

            for (int index = 0; index < file.Count; index++)
            {
                file.MakeDataConsistent(file[index].Matrix);
            }

            file.CompleteReloadData();
            return file;
        }

        /// <summary>Saves the file as text. The first line is "ResultsFile", a tab and the type's full name and assembly name. Sections follow, each a "[name]" line and then rows of tab-separated fields (escaped, see WriteSection): "file", "metadata", "metadataex", "sample", "sample scalars", "scalars", and for each zone i "zone i", "zone i scalars" and "zone i matrix"; then the derived class's sections (WriteSections). Numbers are written in the invariant culture, round-trip. FullFileName becomes the path.</summary>
        public void Save(string path)
        {
            lock (Key)
            {
                using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
                {
                    writer.WriteLine(JoinRow(new[] { FileTag, GetType().FullName + ", " + GetType().Assembly.GetName().Name }));
                    WriteGenericSections(writer);
                    WriteSections(writer);
                }

                FullFileName = path;
            }
        }

        /// <summary>Adds a zone with no variables.</summary>
        public ResultsZone AddZone(ProcedureType procedureType)
        {
            return AddZone(procedureType, AddDefaultVariables.None, FromExperiment.Input, false, false);
        }

        /// <summary>Adds a zone with no variables. The flags are accepted for the callers' sake: the stand-in has no zone events and no current zone.</summary>
        public ResultsZone AddZone(ProcedureType procedureType, bool raiseZoneAdded, bool makeCurrentZone)
        {
            return AddZone(procedureType, AddDefaultVariables.None, FromExperiment.Input, raiseZoneAdded, makeCurrentZone);
        }

        /// <summary>Adds a zone of the procedure type at the end. With UseExisting its matrix starts with the variables of the file's last zone (none when the file has no zone). The stand-in keeps no origin of values, no zone events and no current zone, so fromExperiment and the flags change nothing.</summary>
        public ResultsZone AddZone(ProcedureType procedureType, AddDefaultVariables defaultVariables, FromExperiment fromExperiment, bool raiseZoneAdded, bool makeCurrentZone)
        {
            lock (Key)
            {
                ResultsZone zone = new ResultsZone(this, procedureType);
                if (defaultVariables == AddDefaultVariables.UseExisting && _zones.Count > 0)
                {
                    foreach (Guid variable in _zones[_zones.Count - 1].Matrix.Variables)
                    {
                        zone.Matrix.AddVariable(variable);
                    }
                }

                _zones.Add(zone);
                return zone;
            }
        }

        /// <summary>Returns the first zone with the procedure type and ramp type, or null.</summary>
        public ResultsZone GetZone(ProcedureType procedureType, int rampType)
        {
            return _zones.FirstOrDefault(zone => zone.ProcedureType == procedureType && zone.RampType == rampType);
        }

        /// <summary>Makes this file a copy of the source: metadata (new dictionaries; MetadataEx values are shared), sample, scalars, zones with their data, names, instrument type and document.</summary>
        public virtual void CopyFrom(ResultsFile source)
        {
            CheckParameter.ForNull(source, nameof(source));
            lock (source.Key)
            {
                lock (Key)
                {
                    InstrumentType = source.InstrumentType;
                    FullFileName = source.FullFileName;
                    Doc = source.Doc;
                    _metadata = new Dictionary<string, string>(source._metadata);
                    _metadataEx = new Dictionary<string, object>(source._metadataEx);
                    Sample = source.Sample.Copy();
                    ScalarPool = source.ScalarPool.Copy();
                    _zones.Clear();
                    foreach (ResultsZone zone in source._zones)
                    {
                        _zones.Add(zone.Copy(this));
                    }
                }
            }
        }

        /// <summary>Returns a deep copy (an object of the same type, filled by CopyFrom).</summary>
        public virtual object Clone()
        {
            lock (Key)
            {
                ResultsFile copy = (ResultsFile)Activator.CreateInstance(GetType(), true);
                copy.CopyFrom(this);
                return copy;
            }
        }

        /// <summary>Finishes a reload (called by Load after the data is read); the base does nothing.</summary>
        public virtual void CompleteReloadData()
        {
        }

        /// <summary>Creates the calculator of one of the file's matrices.</summary>
        public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            CheckParameter.ForNull(matrix, nameof(matrix));
            return new ResultsMatrixCalculator(matrix);
        }

        /// <summary>Returns the scalar a graph shows for the identity: the sample's when the sample holds it, otherwise the file's, otherwise null.</summary>
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            if (Sample != null && Sample.ScalarPool.ContainsScalar(scalarId))
            {
                return Sample.ScalarPool[scalarId];
            }

            return ScalarPool.ContainsScalar(scalarId) ? ScalarPool[scalarId] : null;
        }

        /// <summary>Brings a matrix of the file in line with the file's settings (called by Load for each zone); the base does nothing.</summary>
        public virtual void MakeDataConsistent(ResultsMatrix matrix)
        {
        }

        /// <summary>Disposes the file.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the zones' data (when isDisposing) and marks the file disposed; later calls do nothing.</summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (AlreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                lock (Key)
                {
                    _zones.Clear();
                }
            }

            AlreadyDisposed = true;
        }

        /// <summary>Writes the derived class's own sections (called by Save after the generic ones); the base writes none. Section names must differ from the generic ones.</summary>
        protected virtual void WriteSections(TextWriter writer)
        {
        }

        /// <summary>Reads the derived class's own sections (called by Load after the generic part is read); the dictionary holds every section of the file by name, each as its rows of fields.</summary>
        protected virtual void ReadSections(IDictionary<string, List<string[]>> sections)
        {
        }

        /// <summary>Writes a section: a "[name]" line, then one line per row with its fields separated by tabs. In each field a backslash, tab, line feed, carriage return and "[" are written as "\\", "\t", "\n", "\r" and "\[", so fields round-trip exactly and no row line starts with "[". (A row with no fields reads back as one empty field.)</summary>
        protected static void WriteSection(TextWriter writer, string name, IEnumerable<string[]> rows)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { '[', ']', '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("Invalid section name: " + name, nameof(name));
            }

            writer.WriteLine("[" + name + "]");
            foreach (string[] row in rows)
            {
                writer.WriteLine(JoinRow(row));
            }
        }

        /// <summary>Formats a number as the file format keeps it (invariant culture, round-trip).</summary>
        protected static string FormatNumber(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>Parses a number written by FormatNumber.</summary>
        protected static double ParseNumber(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private void WriteGenericSections(TextWriter writer)
        {
            WriteSection(writer, "file", new[] { new[] { "InstrumentType", InstrumentType.ToString() } });
            WriteSection(writer, "metadata", _metadata.Select(pair => new[] { pair.Key, pair.Value ?? "" }));

            List<string[]> metadataEx = new List<string[]>();
            foreach (KeyValuePair<string, object> pair in _metadataEx)
            {
                if (pair.Value is string)
                {
                    metadataEx.Add(new[] { pair.Key, "string", (string)pair.Value });
                }
                else if (pair.Value is byte[])
                {
                    metadataEx.Add(new[] { pair.Key, "bytes", Convert.ToBase64String((byte[])pair.Value) });
                }
            }

            WriteSection(writer, "metadataex", metadataEx);

            Dictionary<string, string> sampleFields = new Dictionary<string, string>();
            Sample.WriteFields(sampleFields);
            WriteSection(writer, "sample", sampleFields.Select(pair => new[] { pair.Key, pair.Value }));
            WriteSection(writer, "sample scalars", ScalarRows(Sample.ScalarPool));
            WriteSection(writer, "scalars", ScalarRows(ScalarPool));

            for (int index = 0; index < _zones.Count; index++)
            {
                ResultsZone zone = _zones[index];
                List<string[]> zoneRows = new List<string[]>
                {
                    new[] { "Name", zone.Name ?? "" },
                    new[] { "ProcedureType", zone.ProcedureType.ToString() },
                    new[] { "RampType", zone.RampType.ToString(CultureInfo.InvariantCulture) },
                    new[] { "ProcedureStepId", zone.ProcedureStepId.ToString() }
                };
                zoneRows.AddRange(zone.Comments.Select(comment => new[] { "Comment", comment }));
                WriteSection(writer, ZoneSection(index), zoneRows);
                WriteSection(writer, ZoneSection(index) + " scalars", ScalarRows(zone.ScalarPool));

                ResultsMatrix matrix = zone.Matrix;
                List<string[]> matrixRows = new List<string[]>
                {
                    new[] { "Points", matrix.PointCount.ToString(CultureInfo.InvariantCulture) },
                    new[] { "Columns" }.Concat(matrix.Variables.Select(variable => variable.ToString())).ToArray()
                };
                for (int point = 0; point < matrix.PointCount; point++)
                {
                    matrixRows.Add(matrix.Variables.Select(variable => FormatNumber(matrix.GetDouble(variable, point))).ToArray());
                }

                WriteSection(writer, ZoneSection(index) + " matrix", matrixRows);
            }
        }

        private void ReadGenericSections(IDictionary<string, List<string[]>> sections)
        {
            Dictionary<string, string> file = Fields(sections, "file");
            string text;
            if (file.TryGetValue("InstrumentType", out text))
            {
                InstrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), text);
            }

            foreach (string[] row in Rows(sections, "metadata"))
            {
                _metadata[row[0]] = row.Length > 1 ? row[1] : "";
            }

            foreach (string[] row in Rows(sections, "metadataex"))
            {
                if (row.Length == 3 && row[1] == "string")
                {
                    _metadataEx[row[0]] = row[2];
                }
                else if (row.Length == 3 && row[1] == "bytes")
                {
                    _metadataEx[row[0]] = Convert.FromBase64String(row[2]);
                }
            }

            Sample.ReadFields(Fields(sections, "sample"));
            ReadScalars(Rows(sections, "sample scalars"), Sample.ScalarPool);
            ReadScalars(Rows(sections, "scalars"), ScalarPool);

            _zones.Clear();
            for (int index = 0; sections.ContainsKey(ZoneSection(index)); index++)
            {
                List<string[]> zoneRows = sections[ZoneSection(index)];
                Dictionary<string, string> zoneFields = Fields(sections, ZoneSection(index));
                ProcedureType procedureType = zoneFields.TryGetValue("ProcedureType", out text)
                    ? (ProcedureType)Enum.Parse(typeof(ProcedureType), text)
                    : ProcedureType.Custom;
                ResultsZone zone = new ResultsZone(this, procedureType);
                if (zoneFields.TryGetValue("Name", out text))
                {
                    zone.Name = text;
                }

                if (zoneFields.TryGetValue("RampType", out text))
                {
                    zone.RampType = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                }

                if (zoneFields.TryGetValue("ProcedureStepId", out text))
                {
                    zone.ProcedureStepId = Guid.Parse(text);
                }

                foreach (string[] row in zoneRows.Where(row => row[0] == "Comment"))
                {
                    zone.AddComment(row.Length > 1 ? row[1] : "");
                }

                ReadScalars(Rows(sections, ZoneSection(index) + " scalars"), zone.ScalarPool);
                ReadMatrix(Rows(sections, ZoneSection(index) + " matrix"), zone.Matrix);
                _zones.Add(zone);
            }
        }

        private static void ReadMatrix(List<string[]> rows, ResultsMatrix matrix)
        {
            if (rows.Count < 2 || rows[0][0] != "Points" || rows[1][0] != "Columns")
            {
                throw new InvalidDataException("A zone matrix section must start with its Points and Columns rows.");
            }

            int pointCount = int.Parse(rows[0][1], NumberStyles.Integer, CultureInfo.InvariantCulture);
            List<Guid> variables = rows[1].Skip(1).Select(Guid.Parse).ToList();
            if (rows.Count != pointCount + 2)
            {
                throw new InvalidDataException("A zone matrix section does not hold its number of points.");
            }

            foreach (Guid variable in variables)
            {
                matrix.AddVariable(variable);
            }

            matrix.AddPoint(pointCount);
            for (int point = 0; point < pointCount; point++)
            {
                string[] values = rows[point + 2];
                for (int column = 0; column < variables.Count; column++)
                {
                    matrix.SetValue(variables[column], point, ParseNumber(values[column]));
                }
            }
        }

        private static IEnumerable<string[]> ScalarRows(ScalarPool pool)
        {
            return pool.MainBucket.Scalars.Select(scalar => new[] { scalar.Id.ToString(), scalar.Kind.ToString(), scalar.GetString() });
        }

        private static void ReadScalars(List<string[]> rows, ScalarPool pool)
        {
            foreach (string[] row in rows)
            {
                if (row.Length != 3)
                {
                    throw new InvalidDataException("A scalar row must hold an identity, a kind and a value.");
                }

                ScalarValueKind kind = (ScalarValueKind)Enum.Parse(typeof(ScalarValueKind), row[1]);
                pool.MainBucket.Add(Guid.Parse(row[0])).SetFromText(kind, row[2]);
            }
        }

        private static string ZoneSection(int index)
        {
            return "zone " + index.ToString(CultureInfo.InvariantCulture);
        }

        private static List<string[]> Rows(IDictionary<string, List<string[]>> sections, string name)
        {
            List<string[]> rows;
            return sections.TryGetValue(name, out rows) ? rows : new List<string[]>();
        }

        private static Dictionary<string, string> Fields(IDictionary<string, List<string[]>> sections, string name)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string[] row in Rows(sections, name))
            {
                fields[row[0]] = row.Length > 1 ? row[1] : "";
            }

            return fields;
        }

        private static Dictionary<string, List<string[]>> ReadAllSections(TextReader reader)
        {
            Dictionary<string, List<string[]>> sections = new Dictionary<string, List<string[]>>();
            List<string[]> current = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    string name = line.Substring(1, line.Length - 2);
                    if (sections.ContainsKey(name))
                    {
                        throw new InvalidDataException("Section [" + name + "] appears twice.");
                    }

                    current = new List<string[]>();
                    sections.Add(name, current);
                }
                else if (current == null)
                {
                    throw new InvalidDataException("Data found before the first section.");
                }
                else
                {
                    current.Add(SplitRow(line));
                }
            }

            return sections;
        }

        private static string JoinRow(IEnumerable<string> fields)
        {
            return string.Join("\t", fields.Select(EscapeField));
        }

        private static string[] SplitRow(string line)
        {
            return line.Split('\t').Select(UnescapeField).ToArray();
        }

        /// <summary>The field with backslash, tab, line breaks and '[' escaped by a backslash, so it stays one field of one row.</summary>
        public static string EscapeField(string field)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in field ?? "")
            {
                switch (c)
                {
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '[':
                        builder.Append("\\[");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>The field EscapeField escaped, restored.</summary>
        public static string UnescapeField(string field)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < field.Length; index++)
            {
                char c = field[index];
                if (c != '\\' || index + 1 == field.Length)
                {
                    builder.Append(c);
                    continue;
                }

                index++;
                switch (field[index])
                {
                    case 't':
                        builder.Append('\t');
                        break;
                    case 'n':
                        builder.Append('\n');
                        break;
                    case 'r':
                        builder.Append('\r');
                        break;
                    default:
                        builder.Append(field[index]);
                        break;
                }
            }

            return builder.ToString();
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type != null)
            {
                return type;
            }

            string fullName = typeName.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(fullName, false))
                .FirstOrDefault(found => found != null);
        }
    }

    /// <summary>The data of a results zone: one column of doubles per variable (keyed by the variable's Guid, in the order added) over a common number of points; NaN where a point has no value. The stand-in hides no points.</summary>
    public class ResultsMatrix
    {
        private readonly List<Guid> _variables = new List<Guid>();
        private readonly Dictionary<Guid, List<double>> _columns = new Dictionary<Guid, List<double>>();

        /// <summary>Creates an empty matrix that belongs to a file (null for none).</summary>
        public ResultsMatrix(ResultsFile file)
        {
            File = file;
        }

        /// <summary>The file the matrix belongs to, or null.</summary>
        public ResultsFile File { get; private set; }

        /// <summary>The number of points.</summary>
        public int PointCount { get; private set; }

        /// <summary>The variables of the columns, in column order.</summary>
        public IList<Guid> Variables
        {
            get { return _variables.AsReadOnly(); }
        }

        /// <summary>Adds a column for the variable (NaN at every existing point); nothing when it has one.</summary>
        public void AddVariable(Guid variable)
        {
            if (_columns.ContainsKey(variable))
            {
                return;
            }

            _variables.Add(variable);
            _columns.Add(variable, Enumerable.Repeat(double.NaN, PointCount).ToList());
        }

        /// <summary>Whether the matrix has a column for the variable.</summary>
        public bool ContainsVariable(Guid variable)
        {
            return _columns.ContainsKey(variable);
        }

        /// <summary>Whether the matrix has a column for every one of the variables.</summary>
        public bool ContainsVariables(IEnumerable<Guid> variables)
        {
            return variables.All(ContainsVariable);
        }

        /// <summary>Adds one point (NaN in every column).</summary>
        public void AddPoint()
        {
            AddPoint(1);
        }

        /// <summary>Adds points (NaN in every column) at the end.</summary>
        public void AddPoint(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            foreach (List<double> column in _columns.Values)
            {
                column.AddRange(Enumerable.Repeat(double.NaN, count));
            }

            PointCount += count;
        }

        /// <summary>Sets the variable's value at a point. Throws when the matrix has no column for the variable or the point does not exist.</summary>
        public void SetValue(Guid variable, int index, double value)
        {
            CheckPoint(index);
            Column(variable)[index] = value;
        }

        /// <summary>Sets the variable's value at a point. fromExperiment tells where the value came from; the stand-in keeps no origin, so it changes nothing.</summary>
        public void SetValue(Guid variable, int index, double value, FromExperiment fromExperiment)
        {
            SetValue(variable, index, value);
        }

        /// <summary>Sets count values of the column at a column index (the order variables were added), from startIndex on, to values[0..count).</summary>
        public void SetValues(int column, int startIndex, int count, double[] values)
        {
            if (column < 0 || column >= _variables.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(column));
            }

            if (count < 0 || startIndex < 0 || startIndex + count > PointCount || count > values.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            List<double> target = _columns[_variables[column]];
            for (int offset = 0; offset < count; offset++)
            {
                target[startIndex + offset] = values[offset];
            }
        }

        /// <summary>The variable's value at a point: NaN when the matrix has no column for the variable, the point does not exist or it has no value.</summary>
        public double GetDouble(Guid variable, int index)
        {
            List<double> column;
            if (index < 0 || index >= PointCount || !_columns.TryGetValue(variable, out column))
            {
                return double.NaN;
            }

            return column[index];
        }

        /// <summary>The variable's value at a point as a float (NaN as GetDouble gives it).</summary>
        public float GetFloat(Guid variable, int index)
        {
            return (float)GetDouble(variable, index);
        }

        /// <summary>The variable's values at count points from startIndex on. With includeUndefined the array is positional: it holds count values, NaN where a point has no value (or does not exist, or the column is missing). Without it, points with no value are left out.</summary>
        public double[] GetDoubles(Guid variable, int startIndex, int count, bool includeUndefined)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            IEnumerable<double> values = Enumerable.Range(startIndex, count).Select(index => GetDouble(variable, index));
            return includeUndefined ? values.ToArray() : values.Where(value => !double.IsNaN(value)).ToArray();
        }

        /// <summary>The index of the first point with a value for the variable, or -1.</summary>
        public int GetFirstValidDefinedAndNotHiddenIndex(Guid variable)
        {
            for (int index = 0; index < PointCount; index++)
            {
                if (!double.IsNaN(GetDouble(variable, index)))
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>The index of the last point with a value for the variable, or -1.</summary>
        public int GetLastValidDefinedAndNotHiddenIndex(Guid variable)
        {
            for (int index = PointCount - 1; index >= 0; index--)
            {
                if (!double.IsNaN(GetDouble(variable, index)))
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>Copies the listed variables' values at sourceIndex of the source into destinationIndex of this matrix (NaN where the source lacks a variable). Throws when this matrix lacks one of the variables.</summary>
        public void CopyPointFrom(ResultsMatrix source, int sourceIndex, int destinationIndex, List<Guid> variables)
        {
            CheckParameter.ForNull(source, nameof(source));
            CheckPoint(destinationIndex);
            foreach (Guid variable in variables)
            {
                Column(variable)[destinationIndex] = source.GetDouble(variable, sourceIndex);
            }
        }

        internal ResultsMatrix Copy(ResultsFile file)
        {
            ResultsMatrix copy = new ResultsMatrix(file);
            foreach (Guid variable in _variables)
            {
                copy._variables.Add(variable);
                copy._columns.Add(variable, new List<double>(_columns[variable]));
            }

            copy.PointCount = PointCount;
            return copy;
        }

        private List<double> Column(Guid variable)
        {
            List<double> column;
            if (!_columns.TryGetValue(variable, out column))
            {
                throw new ArgumentException("The matrix has no column for variable " + variable + ".", nameof(variable));
            }

            return column;
        }

        private void CheckPoint(int index)
        {
            if (index < 0 || index >= PointCount)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }
    }

    /// <summary>Calculations on a results matrix (the base of the instruments' calculators).</summary>
    public class ResultsMatrixCalculator
    {
        /// <summary>Creates the calculator of a matrix.</summary>
        public ResultsMatrixCalculator(ResultsMatrix matrix)
        {
            CheckParameter.ForNull(matrix, nameof(matrix));
            Matrix = matrix;
        }

        /// <summary>The matrix calculated on.</summary>
        public ResultsMatrix Matrix { get; private set; }

        /// <summary>Returns the scalar a graph shows for the identity: the file's (see ResultsFile.GetGraphTextItem), or null when the matrix has no file.</summary>
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            return Matrix.File == null ? null : Matrix.File.GetGraphTextItem(scalarId);
        }

        /// <summary>Returns the default graph-axis variables for a zone of the ramp type (those that GetTemperatureDataDefaults adds).</summary>
        public GraphAxisDefaultsCollection GetGraphAxisDefaults(int rampType)
        {
            GraphAxisDefaultsCollection defaults = new GraphAxisDefaultsCollection();
            GetTemperatureDataDefaults(rampType, ref defaults);
            return defaults;
        }

        /// <summary>Adds the default graph-axis variables of temperature data for the ramp type; the base adds none.</summary>
        protected virtual void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
        }
    }

    /// <summary>One zone (step) of a results file: its procedure and ramp type, scalars, comments and data.</summary>
    public class ResultsZone
    {
        private readonly List<string> _comments = new List<string>();

        internal ResultsZone(ResultsFile file, ProcedureType procedureType)
        {
            ProcedureType = procedureType;
            Name = "";
            ScalarPool = new ScalarPool();
            Matrix = new ResultsMatrix(file);
        }

        /// <summary>The zone's data.</summary>
        public ResultsMatrix Matrix { get; private set; }

        /// <summary>The kind of procedure the zone holds.</summary>
        public ProcedureType ProcedureType { get; set; }

        /// <summary>The zone's ramp type (a RampType_Used value or an instrument's own number).</summary>
        public int RampType { get; set; }

        /// <summary>The zone's name.</summary>
        public string Name { get; set; }

        /// <summary>The identity of the procedure step the zone comes from.</summary>
        public Guid ProcedureStepId { get; set; }

        /// <summary>The zone's scalars.</summary>
        public ScalarPool ScalarPool { get; private set; }

        /// <summary>The zone's comments, in the order added.</summary>
        public IList<string> Comments
        {
            get { return _comments.AsReadOnly(); }
        }

        /// <summary>Adds a comment.</summary>
        public void AddComment(string comment)
        {
            _comments.Add(comment ?? "");
        }

        internal ResultsZone Copy(ResultsFile file)
        {
            ResultsZone copy = new ResultsZone(file, ProcedureType)
            {
                RampType = RampType,
                Name = Name,
                ProcedureStepId = ProcedureStepId,
                ScalarPool = ScalarPool.Copy(),
                Matrix = Matrix.Copy(file)
            };
            copy._comments.AddRange(_comments);
            return copy;
        }
    }

    /// <summary>The sample of a run: its name, notes, project and operator, and its scalars.</summary>
    public class Sample
    {
        /// <summary>Creates a sample with empty texts and no scalars.</summary>
        public Sample()
        {
            Name = "";
            Notes = "";
            Project = "";
            Operator = "";
            ScalarPool = new ScalarPool();
        }

        /// <summary>The sample's name.</summary>
        public string Name { get; set; }

        /// <summary>Notes (comments) on the sample.</summary>
        public string Notes { get; set; }

        /// <summary>The project the sample belongs to.</summary>
        public string Project { get; set; }

        /// <summary>The operator who ran the sample.</summary>
        public string Operator { get; set; }

        /// <summary>The sample's scalars.</summary>
        public ScalarPool ScalarPool { get; private set; }

        internal virtual void WriteFields(IDictionary<string, string> fields)
        {
            fields["Name"] = Name ?? "";
            fields["Notes"] = Notes ?? "";
            fields["Project"] = Project ?? "";
            fields["Operator"] = Operator ?? "";
        }

        internal virtual void ReadFields(IDictionary<string, string> fields)
        {
            string text;
            if (fields.TryGetValue("Name", out text))
            {
                Name = text;
            }

            if (fields.TryGetValue("Notes", out text))
            {
                Notes = text;
            }

            if (fields.TryGetValue("Project", out text))
            {
                Project = text;
            }

            if (fields.TryGetValue("Operator", out text))
            {
                Operator = text;
            }
        }

        internal Sample Copy()
        {
            Sample copy = (Sample)MemberwiseClone();
            copy.ScalarPool = ScalarPool.Copy();
            return copy;
        }
    }

    /// <summary>Where a value written into a matrix came from.</summary>
    public enum FromExperiment
    {
        /// <summary>Entered or calculated (not measured).</summary>
        Input = 0,

        /// <summary>Measured in the experiment.</summary>
        Yes,

        /// <summary>As the suite's settings say.</summary>
        UseFromCalroVexSettings
    }

    /// <summary>An object that holds a results file.</summary>
    public interface IResults
    {
        /// <summary>The results file.</summary>
        ResultsFile Results { get; }
    }

    /// <summary>A document that shows a results file.</summary>
    public interface IResultsDoc : IResults
    {
    }

    /// <summary>Ramp types of results zones (a zone's RampType is an int).</summary>
    public static class RampType_Used
    {
        /// <summary>A temperature ramp.</summary>
        public const int Ramp = 1;

        /// <summary>An automatic sensitivity (heat-flow) calibration.</summary>
        public const int AutoSensitivityCalibration = 20;

        /// <summary>A high-temperature temperature calibration.</summary>
        public const int TempCalHi = 21;

        /// <summary>A high-temperature temperature calibration with a Curie standard.</summary>
        public const int TempCalHiCurie = 22;

        /// <summary>A low-temperature temperature calibration.</summary>
        public const int TempCalLow = 23;

        /// <summary>An automatic low-temperature (T-zero) calibration.</summary>
        public const int AutoTRcalibration = 24;

        /// <summary>A baseline calibration.</summary>
        public const int Baseline = 25;

        /// <summary>A heat-capacity calibration.</summary>
        public const int CpCalibration = 26;
    }

    /// <summary>The main view a document made by an analysis opens with.</summary>
    public enum ResultsDocDefaultViewType
    {
        /// <summary>The calibration view.</summary>
        Calibration = 0,

        /// <summary>A graph embedded in the document.</summary>
        EmbeddedGraphView
    }

    /// <summary>A results file that imported data goes into, for an instrument range and type, with the object type id the instrument gives it.</summary>
    public class ResultsFileDataImport : ResultsFile
    {
        private short _objectTypeId;

        /// <summary>Creates an empty import file.</summary>
        public ResultsFileDataImport(InstrumentRange range, InstrumentType instrumentType, short objectTypeId)
        {
            Range = range;
            InstrumentType = instrumentType;
            _objectTypeId = objectTypeId;
        }

        private ResultsFileDataImport()
        {
        }

        /// <summary>The instrument range of the data.</summary>
        public InstrumentRange Range { get; private set; }

        /// <summary>The object type id given at creation.</summary>
        protected override short ObjectTypeId
        {
            get { return _objectTypeId; }
        }

        /// <summary>Copies the file, with its range and object type id.</summary>
        public override void CopyFrom(ResultsFile source)
        {
            base.CopyFrom(source);
            ResultsFileDataImport import = source as ResultsFileDataImport;
            if (import != null)
            {
                Range = import.Range;
                _objectTypeId = import._objectTypeId;
            }
        }

        /// <summary>Writes the "import" section: the range and the object type id.</summary>
        protected override void WriteSections(TextWriter writer)
        {
            WriteSection(writer, "import", new[]
            {
                new[] { "Range", Range.ToString() },
                new[] { "ObjectTypeId", _objectTypeId.ToString(CultureInfo.InvariantCulture) }
            });
        }

        /// <summary>Reads the "import" section.</summary>
        protected override void ReadSections(IDictionary<string, List<string[]>> sections)
        {
            List<string[]> rows;
            if (!sections.TryGetValue("import", out rows))
            {
                return;
            }

            foreach (string[] row in rows.Where(row => row.Length == 2))
            {
                if (row[0] == "Range")
                {
                    Range = (InstrumentRange)Enum.Parse(typeof(InstrumentRange), row[1]);
                }
                else if (row[0] == "ObjectTypeId")
                {
                    _objectTypeId = short.Parse(row[1], NumberStyles.Integer, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
