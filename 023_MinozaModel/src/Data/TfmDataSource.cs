/*
 * TFM data source choice, All or GateA, and a disposable editor that exposes it as a choice
 * property.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Data
{
    public enum TfmDataSource
    {
        All,
        GateA
    }

    public interface ITfmDataSourceEditor : IDisposable
    {
        IChoiceProperty<TfmDataSource> DataSource { get; }
    }
}
