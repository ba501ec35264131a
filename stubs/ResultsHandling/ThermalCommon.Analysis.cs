// Stand-in for the suite's CalroVex.ThermalCommon.Analysis library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.ThermalCommon.Analysis
{
    /// <summary>A least-squares straight line through the points added.</summary>
    public class Statistics
    {
        private int _count;
        private double _sumX;
        private double _sumY;
        private double _sumXX;
        private double _sumXY;

        /// <summary>The slope of the least-squares line: NaN with fewer than two points or when all x values are equal.</summary>
        public double Slope
        {
            get
            {
                double denominator = _count * _sumXX - _sumX * _sumX;
                if (_count < 2 || denominator == 0)
                {
                    return double.NaN;
                }

                return (_count * _sumXY - _sumX * _sumY) / denominator;
            }
        }

        /// <summary>The value of the least-squares line at x = 0 (NaN when Slope is).</summary>
        public double Intercept
        {
            get
            {
                double slope = Slope;
                return double.IsNaN(slope) ? double.NaN : (_sumY - slope * _sumX) / _count;
            }
        }

        /// <summary>Adds a point.</summary>
        public void AddPoint(double x, double y)
        {
            _count++;
            _sumX += x;
            _sumY += y;
            _sumXX += x * x;
            _sumXY += x * y;
        }
    }

    /// <summary>A copy of selected columns of a results matrix, in the order given, for analysis: column i holds the i-th variable asked for (NaN throughout when the matrix lacks it).</summary>
    public class TAMatrix
    {
        private readonly List<double[]> _rows = new List<double[]>();
        private readonly int _columnCount;

        /// <summary>Copies two columns: column 0 is xVariable, column 1 is yVariable.</summary>
        public TAMatrix(ResultsMatrix matrix, Guid xVariable, Guid yVariable)
            : this(matrix, new List<Guid> { xVariable, yVariable })
        {
        }

        /// <summary>Copies the variables' columns over all the matrix's points.</summary>
        public TAMatrix(ResultsMatrix matrix, List<Guid> variables)
            : this(matrix, variables, false)
        {
        }

        /// <summary>Copies the variables' columns over all the matrix's points; with removeNaN, rows holding a NaN are left out (as RemoveNaN does).</summary>
        public TAMatrix(ResultsMatrix matrix, List<Guid> variables, bool removeNaN)
            : this(matrix, variables, matrix == null ? 0 : matrix.PointCount)
        {
            if (removeNaN)
            {
                RemoveNaN();
            }
        }

        /// <summary>Copies the variables' columns over the first pointCount points; points the matrix does not have are NaN.</summary>
        public TAMatrix(ResultsMatrix matrix, List<Guid> variables, int pointCount)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            if (variables == null)
            {
                throw new ArgumentNullException(nameof(variables));
            }

            _columnCount = variables.Count;
            double[][] columns = new double[_columnCount][];
            for (int column = 0; column < _columnCount; column++)
            {
                columns[column] = matrix.GetDoubles(variables[column], 0, pointCount, true);
            }

            for (int row = 0; row < pointCount; row++)
            {
                double[] values = new double[_columnCount];
                for (int column = 0; column < _columnCount; column++)
                {
                    values[column] = columns[column][row];
                }

                _rows.Add(values);
            }
        }

        /// <summary>The number of rows (points).</summary>
        public int RowCount
        {
            get { return _rows.Count; }
        }

        /// <summary>The value in a column at a row.</summary>
        public double this[int column, int row]
        {
            get { return _rows[row][column]; }
        }

        /// <summary>Removes every row that holds a NaN in any column.</summary>
        public void RemoveNaN()
        {
            _rows.RemoveAll(row => Array.Exists(row, double.IsNaN));
        }

        /// <summary>The value of yColumn at x in xColumn, interpolated linearly between the neighbouring points; NaN outside the x range of the data.</summary>
        public double LinearInterpolate(int xColumn, int yColumn, double x)
        {
            return LinearInterpolate(xColumn, yColumn, x, false);
        }

        /// <summary>The value of yColumn at x in xColumn. Rows with NaN in either column are skipped. The first pair of consecutive rows whose x values enclose x is interpolated linearly (the x values need not be sorted). When no pair encloses x, extrapolate continues the line of the two end rows nearer x; otherwise the result is NaN. With fewer than two usable rows (and no exact match) the result is NaN.</summary>
        public double LinearInterpolate(int xColumn, int yColumn, double x, bool extrapolate)
        {
            if (xColumn < 0 || xColumn >= _columnCount)
            {
                throw new ArgumentOutOfRangeException(nameof(xColumn));
            }

            if (yColumn < 0 || yColumn >= _columnCount)
            {
                throw new ArgumentOutOfRangeException(nameof(yColumn));
            }

            if (double.IsNaN(x))
            {
                return double.NaN;
            }

            List<double[]> usable = _rows.FindAll(row => !double.IsNaN(row[xColumn]) && !double.IsNaN(row[yColumn]));
            for (int index = 0; index < usable.Count; index++)
            {
                double[] current = usable[index];
                if (current[xColumn] == x)
                {
                    return current[yColumn];
                }

                if (index > 0)
                {
                    double[] previous = usable[index - 1];
                    double low = Math.Min(previous[xColumn], current[xColumn]);
                    double high = Math.Max(previous[xColumn], current[xColumn]);
                    if (low < x && x < high)
                    {
                        return Interpolate(previous, current, xColumn, yColumn, x);
                    }
                }
            }

            if (!extrapolate || usable.Count < 2)
            {
                return double.NaN;
            }

            double[] first = usable[0];
            double[] last = usable[usable.Count - 1];
            return Math.Abs(x - first[xColumn]) <= Math.Abs(x - last[xColumn])
                ? Interpolate(first, usable[1], xColumn, yColumn, x)
                : Interpolate(usable[usable.Count - 2], last, xColumn, yColumn, x);
        }

        private static double Interpolate(double[] a, double[] b, int xColumn, int yColumn, double x)
        {
            double dx = b[xColumn] - a[xColumn];
            if (dx == 0)
            {
                return a[yColumn];
            }

            return a[yColumn] + (b[yColumn] - a[yColumn]) * (x - a[xColumn]) / dx;
        }
    }
}
