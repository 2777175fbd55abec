/*
 * Empty attribute with no members, applied as a marker to properties.
 */
using System;

namespace Reporting
{
	public class TemplateFieldAttribute : Attribute
	{
	}
}
