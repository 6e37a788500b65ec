// Stand-in for the LibOptimization library (namespace LibOptimization.Optimization): the objective
// function contract and clsOptDEJADE, a differential-evolution minimizer with JADE's adaptive
// parameters (DE/current-to-pbest/1/bin with an archive of replaced parents).
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibOptimization.Optimization
{
    /// <summary>
    /// The function to minimize.
    /// </summary>
    public abstract class absObjectiveFunction
    {
        public abstract double F(List<double> x);

        public abstract List<double> Gradient(List<double> x);

        public abstract List<List<double>> Hessian(List<double> x);

        public abstract int NumberOfVariable();
    }

    public class clsOptDEJADE
    {
        private readonly absObjectiveFunction _function;
        private readonly Random _random = new Random(1);
        private readonly List<double[]> _archive = new List<double[]>();
        private double[][] _population;
        private double[] _values;
        private double _meanCrossover;
        private double _meanFactor;
        private bool _hasError;

        public clsOptDEJADE(absObjectiveFunction function)
        {
            _function = function;
        }

        /// <summary>
        /// Lower bound of each variable for the initial population and for the search.
        /// </summary>
        public double[] LowerBounds { get; set; }

        public double[] UpperBounds { get; set; }

        private const int PopulationSize = 100;

        /// <summary>
        /// The most generations <see cref="DoIteration"/> runs when asked for 0.
        /// </summary>
        private const int Iteration = 20000;

        /// <summary>
        /// The search stops once best and worst values of the population differ by no more.
        /// </summary>
        private const double EPS = 1e-8;

        /// <summary>
        /// Share of the best individuals a mutation may pick its "pbest" from.
        /// </summary>
        private const double PBest = 0.05;

        /// <summary>
        /// Learning rate of the mean crossover rate and mean factor.
        /// </summary>
        private const double C = 0.1;

        /// <summary>
        /// The best point found so far.
        /// </summary>
        public List<double> Result { get; private set; } = new List<double>();

        /// <summary>
        /// Spreads a random population over the bounds (or [-10, 10] where none is given).
        /// </summary>
        public void Init()
        {
            _hasError = false;
            int n = _function.NumberOfVariable();
            if ((LowerBounds != null && LowerBounds.Length != n) || (UpperBounds != null && UpperBounds.Length != n))
            {
                _hasError = true;
                return;
            }

            _archive.Clear();
            _meanCrossover = 0.5;
            _meanFactor = 0.5;
            _population = new double[PopulationSize][];
            _values = new double[PopulationSize];
            for (int i = 0; i < PopulationSize; i++)
            {
                _population[i] = new double[n];
                for (int j = 0; j < n; j++)
                {
                    _population[i][j] = Lower(j) + _random.NextDouble() * (Upper(j) - Lower(j));
                }
                _values[i] = Evaluate(_population[i]);
            }
            UpdateResult();
        }

        /// <summary>
        /// Runs the given number of generations, or with 0 until the population has converged
        /// (see <see cref="EPS"/>) or <see cref="Iteration"/> generations have run. Returns true
        /// when the search is over.
        /// </summary>
        public bool DoIteration(int iterationCount = 0)
        {
            if (_population == null)
            {
                Init();
            }
            if (_hasError)
            {
                return true;
            }

            int generations = iterationCount == 0 ? Iteration : iterationCount;
            for (int generation = 0; generation < generations; generation++)
            {
                if (iterationCount == 0 && _values.Max() - _values.Min() <= EPS)
                {
                    return true;
                }
                Generation();
                if (_values.Any(double.IsNaN))
                {
                    _hasError = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the last Init or DoIteration failed (bounds that do not match the function,
        /// or a function value that is not a number).
        /// </summary>
        public bool IsRecentError()
        {
            return _hasError;
        }

        private void Generation()
        {
            int n = _population[0].Length;
            int[] order = Enumerable.Range(0, PopulationSize).OrderBy(i => _values[i]).ToArray();
            int bestCount = Math.Max(1, (int)Math.Round(PBest * PopulationSize));
            var successfulCrossovers = new List<double>();
            var successfulFactors = new List<double>();

            for (int i = 0; i < PopulationSize; i++)
            {
                double crossover = Math.Min(1, Math.Max(0, Normal(_meanCrossover, 0.1)));
                double factor;
                do
                {
                    factor = _meanFactor + 0.1 * Math.Tan(Math.PI * (_random.NextDouble() - 0.5));
                }
                while (factor <= 0);
                factor = Math.Min(factor, 1);

                double[] x = _population[i];
                double[] pbest = _population[order[_random.Next(bestCount)]];
                int r1;
                do
                {
                    r1 = _random.Next(PopulationSize);
                }
                while (r1 == i);
                double[] x1 = _population[r1];
                double[] x2;
                do
                {
                    int r2 = _random.Next(PopulationSize + _archive.Count);
                    x2 = r2 < PopulationSize ? _population[r2] : _archive[r2 - PopulationSize];
                }
                while (ReferenceEquals(x2, x) || ReferenceEquals(x2, x1));

                var trial = new double[n];
                int forced = _random.Next(n);
                for (int j = 0; j < n; j++)
                {
                    if (j == forced || _random.NextDouble() < crossover)
                    {
                        double v = x[j] + factor * (pbest[j] - x[j]) + factor * (x1[j] - x2[j]);
                        // A component that leaves the bounds is put half-way back to its parent.
                        if (v < Lower(j))
                        {
                            v = (Lower(j) + x[j]) / 2;
                        }
                        else if (v > Upper(j))
                        {
                            v = (Upper(j) + x[j]) / 2;
                        }
                        trial[j] = v;
                    }
                    else
                    {
                        trial[j] = x[j];
                    }
                }

                double value = Evaluate(trial);
                if (value <= _values[i])
                {
                    if (value < _values[i])
                    {
                        _archive.Add(x);
                        successfulCrossovers.Add(crossover);
                        successfulFactors.Add(factor);
                    }
                    _population[i] = trial;
                    _values[i] = value;
                }
            }

            while (_archive.Count > PopulationSize)
            {
                _archive.RemoveAt(_random.Next(_archive.Count));
            }
            if (successfulCrossovers.Count > 0)
            {
                _meanCrossover = (1 - C) * _meanCrossover + C * successfulCrossovers.Average();
                // Lehmer mean, which leans towards the larger successful factors.
                _meanFactor = (1 - C) * _meanFactor + C * successfulFactors.Sum(f => f * f) / successfulFactors.Sum();
            }
            UpdateResult();
        }

        private double Evaluate(double[] x)
        {
            return _function.F(x.ToList());
        }

        private void UpdateResult()
        {
            int best = 0;
            for (int i = 1; i < PopulationSize; i++)
            {
                if (_values[i] < _values[best])
                {
                    best = i;
                }
            }
            Result = _population[best].ToList();
        }

        private double Lower(int j) => LowerBounds?[j] ?? -10;

        private double Upper(int j) => UpperBounds?[j] ?? 10;

        private double Normal(double mean, double deviation)
        {
            // Box-Muller.
            double u1 = 1.0 - _random.NextDouble();
            double u2 = _random.NextDouble();
            return mean + deviation * Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
        }
    }
}
