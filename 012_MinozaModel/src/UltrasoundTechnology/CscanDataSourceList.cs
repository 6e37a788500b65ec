/*
 * Holds two C-scan data source choices and keeps their selectable items in step with the enabled
 * gates. Each update builds a single list (thickness first, then amplitude and position for each
 * enabled gate) and hands that same list to both choices. It also passes through the flags that
 * decide whether a selection missing from the new list is remembered and later re-applied. The
 * exposed list of choice properties is filled on the first update with non-null gates and emptied
 * when gates is null.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class CScanDataSourceList : IDisposable
    {
        private readonly CscanDataSourceChoice _cscanDataSourceChoice1;
        private readonly CscanDataSourceChoice _cscanDataSourceChoice2;
        /// <summary>
        /// Stays empty until an update receives non-null gates.
        /// </summary>
        private readonly List<IChoiceProperty<CScanDataSource>> _cscanDataSources;
        public IReadOnlyList<IChoiceProperty<CScanDataSource>> CscanDataSources => _cscanDataSources;

        public CScanDataSourceList(IReadOnlyList<IGate> gates)
        {
            _cscanDataSourceChoice1 = new CscanDataSourceChoice();
            _cscanDataSourceChoice2 = new CscanDataSourceChoice();
            _cscanDataSources = new List<IChoiceProperty<CScanDataSource>>();
            UpdateAvailableCScanDataSources(gates);
        }

        public void Dispose()
        {
            _cscanDataSourceChoice1.Dispose();
            _cscanDataSourceChoice2.Dispose();
        }

        public void UpdateAvailableCScanDataSources(IReadOnlyList<IGate> gates,
            bool keepPreviousCScanDataSource = false,
            bool usePreviousCScanDataSource = false)
        {
            var dataSources = new List<CScanDataSource>();
            if (gates != null)
            {
                // The count check stops repeated updates from adding the two properties again.
                if (_cscanDataSources.Count == 0)
                {
                    _cscanDataSources.Add(_cscanDataSourceChoice1.ChoiceProperty);
                    _cscanDataSources.Add(_cscanDataSourceChoice2.ChoiceProperty);
                }

                // Thickness is always offered first, e.g. with gate A enabled and gate B disabled
                // the list is thickness, amplitude A, position A.
                dataSources.Add(CScanDataSource.CreateThicknessDataSource());
                foreach (var item in gates)
                {
                    if (item.IsEnabled.Value)
                    {
                        // The gate ID is cast through int, so gates map to GateID by numeric
                        // value.
                        dataSources.Add(CScanDataSource.CreateAmplitudeDataSource((GateID)(int)item.ID));
                        dataSources.Add(CScanDataSource.CreatePositionDataSource((GateID)(int)item.ID));
                    }
                }
            }
            else
            {
                // With null gates, both choices still receive an empty list below.
                _cscanDataSources.Clear();
            }

            _cscanDataSourceChoice1.UpdateAvailableDataSources(dataSources, keepPreviousCScanDataSource, usePreviousCScanDataSource);
            _cscanDataSourceChoice2.UpdateAvailableDataSources(dataSources, keepPreviousCScanDataSource, usePreviousCScanDataSource);
        }

        /// <summary>
        /// Only the first choice gets a default; the second keeps its selection.
        /// </summary>
        public void SetDefaultDataSources()
        {
            _cscanDataSourceChoice1.SetDefaultDataSource();
        }
    }
}
