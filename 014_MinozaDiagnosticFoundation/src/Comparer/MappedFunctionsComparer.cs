/*
 * Compares named baseline values against named new values using rule maps keyed by parameter name.
 * The basic map holds two-argument rules, and the variance map holds three-argument rules, each
 * paired with a tolerance object. Rules are registered through AutomaticFillBasicComparisonMap or
 * the AddARules methods. The Compare methods first check that both enumerables hold the same
 * names. They then run every rule for each baseline entry against the new entry with the same
 * name. Every rule returns a pass flag and a method name, and these are gathered into Results
 * objects. The Results go into a ComparisonResultsMap, which is returned with an overall pass
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Minoza.DiagnosticFoundation.Comparer
{

    /// <summary>
    /// Holds the two rule maps; every public compare call reads whichever map its name refers to.
    /// </summary>
    public class MappedFunctionsComparer
    {

//======================================================================
// Members 
//======================================================================

        public string              ComparerName { get; }


//======================================================================
// Properties  
//======================================================================

        public BasicComparisonMap  BasicComparisonMap { get; set; }

        /// <summary>
        /// Rules here are stored as (function, tolerance) pairs, and the tolerance is passed as the
        /// function's third argument.
        /// </summary>
        public VarianceComparisonMap VarianceComparisonMap {get; set;}

//======================================================================
// Constructor/Destructor  
//======================================================================
        public MappedFunctionsComparer ( [CallerMemberName] string name = null,
                                         BasicComparisonMap basicComparisonMap = null,
                                         VarianceComparisonMap varianceMap = null) 
        {
            // CallerMemberName makes the compiler supply the calling member's name when name is
            // omitted. Because name comes first, callers must use named arguments to pass only the
            // maps.
            ComparerName = name;


            // A null map is replaced by a new empty one, so the properties are non-null right
            // after construction.
            if (basicComparisonMap == null )
            {
                this.BasicComparisonMap = new BasicComparisonMap(name: "BasicComparisonMap");
            }
            else
            {
                this.BasicComparisonMap = basicComparisonMap;

            }

            // The same null handling applies to the variance map.
            if (varianceMap == null)
            {
                this.VarianceComparisonMap = new VarianceComparisonMap(name: "VarianceComparisonMap");

            }
            else
            {
                this.VarianceComparisonMap = varianceMap;

            }
        }

//======================================================================
// Functions  
//======================================================================


        public void AutomaticFillBasicComparisonMap(IEnumerable<string> parameterList,
                                             IEnumerable<ComparisonUtil.ComparisonType> comparisonToExecuteForAllParameter)
        {
            // Each parameter below gets its own copy of this set, so a rule added later through
            // one parameter's entry stays on that parameter.
            HashSet<Func<object,object,Tuple<bool,string>>> basicFunctionSet = new HashSet<Func<object, object, Tuple<bool, string>>>();


            // Enum values without a case are skipped silently. Repeating a type adds nothing,
            // because the HashSet already holds an equal delegate.
            foreach (var comparisonType in comparisonToExecuteForAllParameter )
            {

                switch (comparisonType)
                {

                    case ComparisonUtil.ComparisonType.AreEqual:

                        basicFunctionSet.Add(GenericComparisonFunction.EqualFunc);


                        break;

                    case ComparisonUtil.ComparisonType.AreNotEqual:

                        basicFunctionSet.Add(GenericComparisonFunction.NotEqualFunc);

                        break;


                    case ComparisonUtil.ComparisonType.GreaterThan:

                        basicFunctionSet.Add(GenericComparisonFunction.GreaterThanFunc);


                        break;


                    case ComparisonUtil.ComparisonType.GreaterOrEqualThan:

                        basicFunctionSet.Add(GenericComparisonFunction.GreaterOrEqualThanFunc);

                        break;


                    case ComparisonUtil.ComparisonType.SmallerThan:

                        basicFunctionSet.Add(GenericComparisonFunction.SmallerThanFunc);

                        break;


                    case ComparisonUtil.ComparisonType.SmallerOrEqualThan:

                        basicFunctionSet.Add(GenericComparisonFunction.SmallerThanOrEqualFunc);

                        break;
                }
            }

            // Every name in parameterList receives the same rule kinds; an empty list leaves the
            // map unchanged.
            foreach (var parameter in parameterList)
            {
                this.BasicComparisonMap.Add(new KeyValuePair<string, ISet<Func<object, object, Tuple<bool, string>>>>(parameter, new HashSet<Func<object, object, Tuple<bool, string>>>(basicFunctionSet)));


            }
                
        }

        /// <summary>
        /// Preconditions, in order: the basic map holds at least one parameter, and both
        /// enumerables pass AreEnumerableFullyCompatible. Either failure throws ArgumentException
        /// before any rule runs.
        /// </summary>
        public Tuple<bool, ComparisonResultsMap> CompareWithBasicComparisonMap(IEnumerable<Tuple<string, object>> baselineValues,
                                                                               IEnumerable<Tuple<string,object>> newValues,
                                                                               ComparisonResultsMap comparisonResultsMapDictionary = null)
        {
            if (BasicComparisonMap.Count == 0)
            {
                throw new ArgumentException("BasicComparisonMaphas to contain minimum one comparison delegated function.");
            }

            StringBuilder errorComparisonResults; 

            // errorComparisonResults holds one line for each name found on only one side, and
            // those lines become the exception message.
            if (!AreEnumerableFullyCompatible(baselineValues, newValues, out errorComparisonResults))
            {
                throw new ArgumentException(errorComparisonResults.ToString());
            }

            // A caller-supplied map has the new results added to it, so one map can gather several
            // runs.
            if (comparisonResultsMapDictionary == null )
            {
                comparisonResultsMapDictionary = new ComparisonResultsMap();
            }

            return CompareWithProvidedMap(baselineValues: baselineValues, 
                                            newValues: newValues, 
                                            comparisonResultsMapDictionary: comparisonResultsMapDictionary,
                                            comparisonMap: this.BasicComparisonMap,
                                            isBasicComparisonMap:true);

        }




        /// <summary>
        /// Same flow as the basic version, but it reads the variance map, so each rule also
        /// receives its stored tolerance.
        /// </summary>
        public Tuple<bool, ComparisonResultsMap> CompareWithVarianceComparisonMap(IEnumerable<Tuple<string, object>> baselineValues,
                                                                                  IEnumerable<Tuple<string, object>> newValues,
                                                                                  ComparisonResultsMap comparisonResultsMapDictionary = null)
        {
            if (VarianceComparisonMap.Count == 0)
            {
                throw new ArgumentException("VarianceComparisonMaphas to contain minimum one comparison delegated function.");
            }

            StringBuilder errorComparisonResults;

            if (!AreEnumerableFullyCompatible(baselineValues, newValues, out errorComparisonResults))
            {
                throw new ArgumentException(errorComparisonResults.ToString());
            }

            if (comparisonResultsMapDictionary == null)
            {
                comparisonResultsMapDictionary = new ComparisonResultsMap();
            }

            return CompareWithProvidedMap(baselineValues: baselineValues,
                                            newValues: newValues,
                                            comparisonResultsMapDictionary: comparisonResultsMapDictionary,
                                            comparisonMap: this.VarianceComparisonMap,
                                            isBasicComparisonMap:false);

        }
        /// <summary>
        /// Builds a new map from the entries of firstmap followed by those of secondMap; this
        /// method does not change either input.
        /// </summary>
        public ComparisonResultsMap MergeComparsionResultsMap(ComparisonResultsMap firstmap, ComparisonResultsMap secondMap)
        {
            ComparisonResultsMap finalComparsionResultsMap = new ComparisonResultsMap();

            foreach ( var ressult in firstmap)
            {
                finalComparsionResultsMap.Add(ressult);
            }

            foreach (var result in secondMap)
            {
                finalComparsionResultsMap.Add(result);

            }

            return finalComparsionResultsMap;
        }
        /// <summary>
        /// Runs the null, empty and count checks, which throw, then looks for missing names in both
        /// directions. The result is true only when no name is missing.
        /// </summary>
        public bool AreEnumerableFullyCompatible(IEnumerable<Tuple<string,object>> baselineValues,
                                                 IEnumerable<Tuple<string,object>> newValues,
                                                 out StringBuilder stringBuilder)
        {
            BasicEnumerableValidation(baselineValues, newValues);


            // FillErrorList returns the builder it was given, so errorList1 and stringBuilder are
            // one object. Its Length therefore covers both directions. Example: baseline {A,B} and
            // new {A,C} add one line for B, then one for C, and the method returns false.
            var errorList1 = FillErrorList(baselineValues, newValues);

            stringBuilder = FillErrorList(newValues, baselineValues, errorList1);

            return errorList1.Length == 0;
        }


        //============================
        // Binome
        //===========================
        public void AddARulesToBasicComparisonMap(string parameterTargeted, Func<object, object, Tuple<bool, string>> comparisonRule)
        {
            // An existing parameter gets the rule added to its current set.
            if (BasicComparisonMap.ContainsKey(parameterTargeted))
            {
                // The rule is added to the parameter's existing set; adding the same delegate
                // twice leaves one copy.
                BasicComparisonMap[parameterTargeted].Add(comparisonRule);
            }
            else
            {
                // A new parameter gets a new set holding only this rule.
                HashSet<Func<object, object, Tuple<bool, string>>> set = new HashSet<Func<object, object, Tuple<bool, string>>>();
                set.Add(comparisonRule);
                BasicComparisonMap.Add(parameterTargeted, set);

            }
        }


        //============================
        // Trinome
        //===========================
        public void AddARulesToVarianceComparisonMap(string parameterTargeted, Func<object, object,object, Tuple<bool, string>> comparisonRule,object tolerance)
        {
            // Tuple equality compares components, so registering the same rule with an equal
            // tolerance twice leaves a single entry in the set.
            if (VarianceComparisonMap.ContainsKey(parameterTargeted))
            {
                VarianceComparisonMap[parameterTargeted].Add(new Tuple<Func<object, object, object, Tuple<bool, string>>, object>(comparisonRule, tolerance));
            }
            else
            {
                HashSet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>> set = new HashSet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>();
                set.Add(new Tuple<Func<object, object, object, Tuple<bool, string>>, object>(comparisonRule, tolerance));
                VarianceComparisonMap.Add(parameterTargeted, set);
            }
        }

        /// <summary>
        /// For each baseline entry: look up its rules, find the new value with the same name, and
        /// run every rule. The name, pass flag and both values of each run are recorded in one
        /// Results object per parameter. The overall flag is true only when every rule on every
        /// parameter passed.
        /// </summary>
        private Tuple<bool,ComparisonResultsMap> CompareWithProvidedMap<T2>(IEnumerable<Tuple<string, object>> baselineValues,
                                                                                  IEnumerable<Tuple<string, object>> newValues,
                                                                                  ComparisonResultsMap comparisonResultsMapDictionary,
                                                                                  IComparisonMap<T2> comparisonMap,
                                                                                  bool isBasicComparisonMap)
        {

            bool comparisonFullyPassed = true; 

            foreach (var compTest in baselineValues)
            {
                // Compatibility checks compare the two enumerables with each other, not with the
                // map, so a name without rules is rejected here with KeyNotFoundException.
                if (!comparisonMap.ContainsKey(compTest.Item1))
                {
                    throw new KeyNotFoundException("The parameter your trying to test doesn't exist into the comaprison rule map provided.");
                }

                Results compResults = new Results(compTest.Item1);
                compResults.NameOfObjectToCompare = compTest.Item1;

                var baselineTest = compTest.Item2;

                // Single throws InvalidOperationException if newValues has no entry or more than
                // one entry with this name; the count and name checks do not exclude duplicate
                // names.
                var newTest = newValues.Where(tuple => tuple.Item1.Equals(compTest.Item1)).Single().Item2;


                // The two maps store different value types, so the rule set is held as dynamic.
                // isBasicComparisonMap must match the map passed in, because it selects both the
                // cast and the call shape below.
                dynamic delegatedFunctionList;



                if (isBasicComparisonMap)
                {
                    delegatedFunctionList = comparisonMap[compTest.Item1] as ISet<Func<object, object, Tuple<bool, string>>>;
                }
                else
                {
                    delegatedFunctionList = comparisonMap[compTest.Item1] as ISet<Tuple<Func<object, object, object, Tuple<bool, string>>, object>>;
                }

                foreach (var delegatedFunction in delegatedFunctionList)
                {
                    Tuple<bool, string> result;
                    if (isBasicComparisonMap)
                    {
                        // Basic rules receive (baseline, new) in that order.
                        result = delegatedFunction(baselineTest, newTest);
                    }
                    else
                    {
                        // Variance rules receive the stored tolerance as the third argument.
                        result = delegatedFunction.Item1(baselineTest, newTest, delegatedFunction.Item2);
                    }
                    var methodName = result.Item2;
                    var compResult = result.Item1;

                    // ResultList gets one entry per rule: (method name from the rule, pass flag,
                    // baseline value, new value).
                    compResults.ResultList.Add (new Tuple<string, bool, object, object>(methodName,compResult, baselineTest, newTest));

                    // Each rule overwrites FormatedDetails, so it keeps the message of the last
                    // rule run for this parameter.
                    compResults.FormatedDetails = FomatMessage(compResults.NameOfObjectToCompare, result.Item2, baselineTest, newTest, result.Item1);


                    // Once a rule fails, the flag stays false: results true, false, true give
                    // false overall.
                    if ( comparisonFullyPassed)
                    {
                        comparisonFullyPassed = result.Item1;
                    }
                }

                // Results are stored under the parameter name.
                comparisonResultsMapDictionary.Add(compResults.NameOfObjectToCompare, compResults);

            }

            return new Tuple<bool, ComparisonResultsMap>(comparisonFullyPassed, comparisonResultsMapDictionary);
        }
        /// <summary>
        /// Appends one line for each entry in the first enumerable whose name is not in the second.
        /// Names are matched with string.Equals, which is case-sensitive. The builder is returned
        /// so a second call can add to the same text.
        /// </summary>
        private StringBuilder FillErrorList(IEnumerable<Tuple<string, object>> baselineValues,
                                            IEnumerable<Tuple<string, object>> newValues,
                                            StringBuilder stringBuilder = null)
        {
            if (stringBuilder == null)
            {
                stringBuilder = new StringBuilder();
            }

            foreach (var baselineParameter in baselineValues)
            {
                bool matchParameter = false;
                foreach (var newParameter in newValues)
                {
                    if (baselineParameter.Item1.Equals(newParameter.Item1))
                    {
                        matchParameter = true;
                        break;
                    }
                }

                if (!matchParameter)
                {
                    stringBuilder.AppendLine($"The following value : \"{baselineParameter.Item1}\"" +
                                             $" from the followinr enumerable : \"{baselineValues}\"," +
                                             $" is not a Tuple key of the other enumerable.");
                }
            }

            return stringBuilder;
        }

        /// <summary>
        /// Null, empty and count checks run in this order, and the first failure throws.
        /// </summary>
        private void BasicEnumerableValidation(IEnumerable<Tuple<string, object>> baselineValues, IEnumerable<Tuple<string, object>> newValues)
        {
            if (baselineValues == null)
            {
                throw new ArgumentNullException(nameof(baselineValues));
            }

            if (newValues == null)
            {
                throw new ArgumentNullException(nameof(newValues));
            }

            if (!baselineValues.Any())
            {
                throw new ArgumentException("baselineValues has to contain minimum one value.");
            }

            if (!newValues.Any())
            {
                throw new ArgumentException("newValues has to contain minimum one value.");
            }

            // Equal counts are required here; FillErrorList checks afterwards whether the names
            // match.
            if (baselineValues.Count() != newValues.Count())
            {
                throw new ArgumentException("baselineValues and newValues has to contain the same KeyValues pairs.");
            }
        }


        /// <summary>
        /// Builds the single-line text stored in FormatedDetails; the values are written with their
        /// default string conversion.
        /// </summary>
        private string FomatMessage<TFormat>(string key, string method, TFormat baseLineValue, TFormat newValue, bool result)
        {
            return "The following parameter has been compared " +
                                    $"{key} with the following method " +
                                    $"{method} and the following base line value " +
                                    $"{baseLineValue} and the following new value " +
                                    $"{newValue} and the result is " +
                                    $"{result}";
        }

    }
}
