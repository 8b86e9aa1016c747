/*
 * Reports whether code is running inside a designer tool, reading the platform flag once and
 * caching the result.
 */
using System.ComponentModel;

namespace RalriNo.Common
{
    public static class DesignTimeHelper
    {
        private static bool? _isInDesignModeStatic;

        public static bool IsInDesignMode { get { if (!_isInDesignModeStatic.HasValue) { _isInDesignModeStatic = DesignerProperties.IsInDesignTool; } return _isInDesignModeStatic.Value; } }

        public static bool IsRuntime { get { return !IsInDesignMode; } }
    }
}
