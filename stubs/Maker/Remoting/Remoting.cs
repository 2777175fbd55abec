// Stand-in for the maker's Remoting library (its IPC layer). Everything runs in one process here,
// so the attributes only mark types and members, and RemotableService is a plain base class.
using System;

namespace Remoting
{
	public enum ConstructType
	{
		Serializable,
		Random,
		Both
	}

	public class ConstructClassAttribute : Attribute
	{
		public ConstructClassAttribute(ConstructType type)
		{
		}
	}

	public class ContractAttribute : Attribute
	{
		public ContractAttribute(int version)
		{
		}
	}

	public class MemberAttribute : Attribute
	{
		public MemberAttribute(int order)
		{
		}
	}

	public class BeforeSerializeAttribute : Attribute
	{
	}

	public class AfterDeserializeAttribute : Attribute
	{
	}

	public class RemotableService
	{
	}
}
