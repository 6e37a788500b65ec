/*
 * Builds a cursor factory that shares the caller's showCursors delegate. Every cursor of every
 * axis configuration is registered under that axis's type.
 */
using Minoza.Model.Data;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Disposition.Configuration;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Factories
{
    internal static class CursorFactoryCreator
    {
        public static ICursorFactory CreateCursorFactory(Func<bool> showCursors, IEnumerable<LayoutAxisConfiguration> axisConfigurations)
        {
            var cursorFactory = new CursorFactory(showCursors);
            
            foreach (var axisConfiguration in axisConfigurations)
            {
                var axisType = axisConfiguration.Type;

                // An axis with no cursors adds nothing. Each cursor is handed on as it stands, and
                // CursorFactory decides how repeated entries are handled.
                foreach (var cursor in axisConfiguration.Cursors)
                {
                    cursorFactory.AddConfiguration(axisType, cursor);
                }
            }

            return cursorFactory;
        }
    }
}
