/*
 * One sidebar entry: Key names its record list in the store, Fields drive the generic form and
 * grid columns, and a non-null CustomViewBuilder replaces that generic editor with its own
 * content.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace SafirAppFramework
{
    public class SafirModuleDefinition
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string SingularName { get; set; }
        public string MetricLabel { get; set; }
        public string WorkflowHint { get; set; }
        public List<SafirFieldDefinition> Fields { get; set; }
        public Action<StackPanel, DetailedSafirWindow> CustomViewBuilder { get; set; }
    }
}
