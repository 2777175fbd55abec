/*
 * Describes a tree of setting changes: each node carries a name, a value, a setting type, a
 * ComplexType string and child nodes.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;

namespace Seldevel.WebInterface.Services
{
    public class WebChanges
    {
        public WebChanges[] Children { get; set; }
        public string Name { get; set; }
        public object Value { get; set; }
        public string ComplexType { get; set; }
        public MetaUI.MetaSettingType Type { get; set; }
    }
}
