/*
 * Exposes a business battery as read-only presentation properties. Charge level, temperature,
 * presence and the two remaining times are built once through pooled builders on top of the
 * business source values. Charging and powering status have no direct business source: each is
 * computed from business flags and event levels into a local choice value, and it is recomputed
 * whenever one of those inputs raises ValueChanged. Each status property wraps its choice value,
 * so consumers only ever see the last computed status.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.PlatformAccess.Interface;
using Minoza.Model.Diagnostic;

using BusinessBattery = Minoza.BusinessCore.PlatformAccess.Interface.IBattery;

namespace Minoza.Model.PlatformAccess;

public class Battery : IBattery
{
    /// <summary>
    /// Single source for every property and derived status below; the constructor rejects null
    /// before anything reads it.
    /// </summary>
    private readonly BusinessBattery _businessBattery;
    private readonly NumericProperty<double> _chargeLevel;
    private readonly NumericProperty<double> _temperature;
    private readonly ChoiceProperty<ChargingStatus> _chargingStatus;
    private readonly ChoiceProperty<PoweringStatus> _poweringStatus;
    private readonly ValueProperty<bool> _isPresent;
    private readonly NumericProperty<double> _remainingChargeTime;
    private readonly NumericProperty<double> _remainingTime;
    /// <summary>
    /// Kept as a field, not only behind _chargingStatus, so the change handlers can push a
    /// recomputed status into the same value the property wraps.
    /// </summary>
    private readonly ChoiceValue<ChargingStatus> _chargingStatusValue;

    private readonly ChoiceValue<PoweringStatus> _poweringStatusValue;

    /// <summary>
    /// A new identifier is built on every read from the business identifier's string form and its
    /// DebugName, so two reads give equal data but distinct instances.
    /// </summary>
    public BatteryIdentifier Identifier => new BatteryIdentifier(_businessBattery.Identifier.ToString(), _businessBattery.Identifier.DebugName);

    public INumericProperty<double> ChargeLevel => _chargeLevel;

    public IChoiceProperty<ChargingStatus> ChargingStatus => _chargingStatus;

    public IValueProperty<bool> IsPresent => _isPresent;

    public IChoiceProperty<PoweringStatus> PoweringStatus => _poweringStatus;

    public INumericProperty<double> RemainingChargeTime => _remainingChargeTime;

    public INumericProperty<double> RemainingTime => _remainingTime;

    public INumericProperty<double> Temperature => _temperature;

    public Battery(BusinessBattery businessBattery)
    {
        _businessBattery = businessBattery ?? throw new ArgumentNullException(nameof(businessBattery));

        // The initializers read _businessBattery, so they must run after it is assigned. Because
        // out passes the readonly fields by reference, each field is already set when its
        // initializer assigns the parameter, before that initializer subscribes any handler.
        InitializeChargeLevel(out _chargeLevel);
        InitializeTemperature(out _temperature);
        InitializeChargingStatus(out _chargingStatus, out _chargingStatusValue);
        InitializeIsPresent(out _isPresent);
        InitializePoweringStatus(out _poweringStatus, out _poweringStatusValue);
        InitializeRemainingChargeTime(out _remainingChargeTime);
        InitializeRemainingTime(out _remainingTime);
    }


    /// <summary>
    /// Charge level in percent, read-only, with a single predefined increment of 0.01 that shares
    /// the property-changed lock from NotificationLockProvider.
    /// </summary>
    private void InitializeChargeLevel(out NumericProperty<double> chargeLevelProperty)
    {
        chargeLevelProperty = PropertyBuilderPool.Instance
                                                 .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging,
                                                                                            nameof(InitializeChargeLevel))
                                                 .SetSourceValue(_businessBattery.ChargeLevel)
                                                 .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 0.01 }, NotificationLockProvider.Instance.PropertyChangedLock))
                                                 .SetUnit(UnitType.Percent)
                                                 .SetReadonly(true)
                                                 .BuildResult(nameof(ChargeLevel));
    }

    /// <summary>
    /// Temperature defaults to Celsius and also registers Fahrenheit, with identical unit
    /// parameters for both; read-only.
    /// </summary>
    private void InitializeTemperature(out NumericProperty<double> chargeLevelProperty)
    {
        chargeLevelProperty = PropertyBuilderPool.Instance
                                                 .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging,
                                                                                            nameof(InitializeTemperature))
                                                 .SetSourceValue(_businessBattery.Temperature)
                                                 .SetUnit(UnitType.Celsius)
                                                 .AddUnitParameters(UnitType.Celsius, new[] { 1d }, 1d, 1)
                                                 .AddUnitParameters(UnitType.Fahrenheit, new[] { 1d }, 1d, 1)
                                                 .SetReadonly(true)
                                                 .BuildResult(nameof(Temperature));
    }

    /// <summary>
    /// Read-only boolean mirroring the business presence flag; the pooled builder is reset first.
    /// </summary>
    private void InitializeIsPresent(out ValueProperty<bool> isPresentProperty)
    {
        isPresentProperty = PropertyBuilderPool.Instance
                                               .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging,
                                                                                      nameof(InitializeIsPresent))
                                               .Reset()
                                               .SetSourceValue(_businessBattery.IsPresent)
                                               .SetReadOnly(true)
                                               .BuildResult(nameof(IsPresent));
    }

    /// <summary>
    /// Builds the derived charging status. All ChargingStatus members are offered as choices, and
    /// the starting value is computed from the business flags. Both inputs of
    /// GetChargingStatusFromBusiness, IsCharging and ChargingEventLevel, are subscribed, so a
    /// change to either one recomputes the status.
    /// </summary>
    private void InitializeChargingStatus(out ChoiceProperty<ChargingStatus> chargingStatusProperty, out ChoiceValue<ChargingStatus> chargingStatusValue)
    {
        chargingStatusValue = ValueBuilderPool
                              .Instance
                              .GetChoiceValueBuilderInstance<ChargingStatus>(DiagnosticSingleton.HandlePropertyLogging,
                                                                             nameof(InitializeChargingStatus))
                              .Reset()
                              .SetValue(GetChargingStatusFromBusiness())
                              .SetAvailableItemsLocal(((ChargingStatus[])(Enum.GetValues(typeof(ChargingStatus)))))
                              .SetReadOnly(true)
                              .BuildResult();
        _businessBattery.IsCharging.ValueChanged += OnIsChargingValueChanged;
        _businessBattery.ChargingEventLevel.ValueChanged += OnChargingEventLevelValueChanged;

        // Unlike the other properties, this one comes from a new builder rather than the pool, and
        // it takes the local choice value as its source.
        chargingStatusProperty = new ChoicePropertyBuilder<ChargingStatus>(nameof(InitializeChargingStatus))
                                 .Reset()
                                 .SetSourceValue(chargingStatusValue)
                                 .BuildResult(nameof(ChargingStatus));
    }

    /// <summary>
    /// Same pattern as the charging status, but the result depends only on IsPowering.
    /// OperatingEventLevel is still subscribed, and its handler recomputes the same value.
    /// </summary>
    private void InitializePoweringStatus(out ChoiceProperty<PoweringStatus> poweringStatusProperty, out ChoiceValue<PoweringStatus> poweringStatusValue)
    {
        poweringStatusValue = ValueBuilderPool
                              .Instance
                              .GetChoiceValueBuilderInstance<PoweringStatus>(DiagnosticSingleton.HandlePropertyLogging,
                                                                             nameof(InitializePoweringStatus))
                              .Reset()
                              .SetValue(GetPoweringStatusFromBusiness())
                              .SetAvailableItemsLocal((PoweringStatus[])(Enum.GetValues(typeof(PoweringStatus))))
                              .SetReadOnly(true)
                              .BuildResult();

        _businessBattery.IsPowering.ValueChanged += OnIsPoweringValueChanged;
        _businessBattery.OperatingEventLevel.ValueChanged += OnOperatingEventLevelValueChanged;

        poweringStatusProperty = new ChoicePropertyBuilder<PoweringStatus>(nameof(InitializePoweringStatus))
                                 .Reset()
                                 .SetSourceValue(poweringStatusValue)
                                 .BuildResult(nameof(PoweringStatus));
    }

    /// <summary>
    /// Remaining charge time in seconds, read-only, with the same 0.01 predefined increment as the
    /// charge level.
    /// </summary>
    private void InitializeRemainingChargeTime(out NumericProperty<double> remainingChargeTimeProperty)
    {
        remainingChargeTimeProperty = PropertyBuilderPool.Instance
                                                         .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging,
                                                                                                    nameof(InitializeRemainingChargeTime))
                                                         .Reset()
                                                         .SetSourceValue(_businessBattery.RemainingChargeTime)
                                                         .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 0.01 }, NotificationLockProvider.Instance.PropertyChangedLock))
                                                         .SetUnit(UnitType.Second)
                                                         .SetReadonly(true)
                                                         .BuildResult(nameof(RemainingChargeTime));
    }

    /// <summary>
    /// Remaining run time in seconds; built the same way as the remaining charge time.
    /// </summary>
    private void InitializeRemainingTime(out NumericProperty<double> remainingTimeProperty)
    {
        remainingTimeProperty = PropertyBuilderPool.Instance
                                                   .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging,
                                                                                              nameof(InitializeRemainingTime))
                                                   .Reset()
                                                   .SetSourceValue(_businessBattery.RemainingTime)
                                                   .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 0.01 }, NotificationLockProvider.Instance.PropertyChangedLock))
                                                   .SetUnit(UnitType.Second)
                                                   .SetReadonly(true)
                                                   .BuildResult(nameof(RemainingTime));
    }

    /// <summary>
    /// The powering handlers ignore sender and arguments and recompute from the current business
    /// values, so the order in which events arrive does not matter.
    /// </summary>
    private void OnIsPoweringValueChanged(object sender, EventArgs e)
    {
        _poweringStatusValue.SetValue(GetPoweringStatusFromBusiness());
    }

    private void OnOperatingEventLevelValueChanged(object sender, EventArgs e)
    {
        _poweringStatusValue.SetValue(GetPoweringStatusFromBusiness());
    }

    /// <summary>
    /// Both charging handlers recompute the whole status instead of reading the changed input,
    /// since the result depends on two inputs at once.
    /// </summary>
    private void OnChargingEventLevelValueChanged(object sender, EventArgs e)
    {
        _chargingStatusValue.SetValue(GetChargingStatusFromBusiness());
    }

    private void OnIsChargingValueChanged(object sender, EventArgs e)
    {
        _chargingStatusValue.SetValue(GetChargingStatusFromBusiness());

    }

    /// <summary>
    /// Charging combined with a Warning level gives TooHotToCharge. Charging at any other level
    /// gives Charging. When not charging, the event level is ignored and the result is NotCharging,
    /// even at Warning.
    /// </summary>
    private ChargingStatus GetChargingStatusFromBusiness()
    {
        if (_businessBattery.IsCharging.Value && _businessBattery.ChargingEventLevel.Value == EventLevel.Warning)
        {
            return PlatformAccess.ChargingStatus.TooHotToCharge;
        }

        return _businessBattery.IsCharging.Value ? PlatformAccess.ChargingStatus.Charging : PlatformAccess.ChargingStatus.NotCharging;
    }

    /// <summary>
    /// Only IsPowering matters: true gives Powering, false gives NotPowering.
    /// </summary>
    private PoweringStatus GetPoweringStatusFromBusiness()
    {
        return _businessBattery.IsPowering.Value ? PlatformAccess.PoweringStatus.Powering : PlatformAccess.PoweringStatus.NotPowering;
    }
}
