using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Logic class for translating a source notification into a several ones.
    /// It enables more abstraction and reusability for complex observable model.
    /// Any IPresenterProperty can define his own logic for translating notifications.
    /// This one enable a list of translation.
    /// </summary>
    internal class NotifyPropertyChangedTranslater : IDisposable
    {
        private readonly INotifyPropertyChanged _observableValue;

        public delegate void PropertyChangedHander(string propertyName);
        private readonly PropertyChangedHander _handler;
        private readonly List<Tuple<string,string>> _rules;

        /// <summary>
        /// Constructor : the translator will react to the propertyChanged from the Source.
        /// </summary>
        /// <param name="observableValue">The variable who is observed. The source notifications</param>
        /// <param name="handler">The callback do be called when a notification happened.</param>
        public NotifyPropertyChangedTranslater(INotifyPropertyChanged observableValue, PropertyChangedHander handler)
        {
            _observableValue = observableValue;
            _handler = handler;
            _rules = new List<Tuple<string, string>>();
            // Subscribing here means the source holds a reference to this translator until Dispose
            // is called, so a translator that is never disposed stays alive as long as its source.
            _observableValue.PropertyChanged += OnValuePropertyChanged;
        }

        private void UnregisterSource()
        {
            if (_observableValue != null)
                _observableValue.PropertyChanged -= OnValuePropertyChanged;
        }

        /// <summary>
        /// Add a translation rule with a propertyName source and another property name target.
        /// </summary>
        /// <param name="sourcePropertyName">PropertyName coming from the source</param>
        /// <param name="translatedPropertyName">PropertyName of the target when the rule is respected.</param>
        public void AddTranslationRule(string sourcePropertyName, string translatedPropertyName)
        {
            // Duplicate rules are kept, so adding the same pair twice raises the translated name
            // twice per notification.
            _rules.Add(Tuple.Create(sourcePropertyName, translatedPropertyName));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose only unsubscribes from the source; it can be called more than once because
            // removing a handler that is no longer attached has no effect.
            if (disposing)
            {
                UnregisterSource();
            }
        }

        /// <summary>
        ///     Redefine the way PropertyChanged event are raised according to the rules defined.
        /// </summary>
        /// If a rule is detected, the translated name is send to the handler.
        /// If not, the same source event is forwarded to the target.
        private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // One source name can match several rules, and each match calls the handler once; for
            // example rules ("Value","A") and ("Value","B") turn one "Value" notification into "A"
            // then "B", in the order the rules were added.
            bool rulePresence = false;
            foreach(var rule in _rules)
            {
                if (rule.Item1 == e.PropertyName)
                {
                    rulePresence = true;
                    _handler(rule.Item2);
                }
            }

            
            // The source name is forwarded unchanged only when no rule matched, so a translated
            // name replaces the original rather than being added to it.
            if (!rulePresence)
            {
                _handler(e.PropertyName);
            }
        }
    }
}
