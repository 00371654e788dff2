using System;

#pragma warning disable 1591

namespace IxdaVik.lanbeZa.Printer.Annotations
{
	/// <summary>
	/// Describes usage kinds for debug assertion methods.
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to true.
		/// </summary>
		IS_TRUE = 0,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to false.
		/// </summary>
		IS_FALSE = 1,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to null value.
		/// </summary>
		IS_NULL = 2,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to not null value.
		/// </summary>
		IS_NOT_NULL = 3,
	}


	/// <summary>
	/// Describes requirements for a collection itself (e.g. <c>Count()</c> method or <c>Count</c> property).
	/// </summary>
	[Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// Indicates that the marked element should have unknown (read or modify) access.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that the marked element can be safely read.
        /// </summary>
        Read = 1,

        /// <summary>
        /// Indicates that the marked element can be modified with items replacement, but not structural modification.
        /// </summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// Indicates that the marked element can be safely read or updated in terms of items replacement.
        /// </summary>
        UpdatedContent = 6
    }


    /// <summary>
    /// Describes how a symbol is used implicitly.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, 1 | 2 | 4
        /// = 7, so InstantiatedNoFixedConstructorSignature (8) is not part of it. It can name
        /// members declared after it because enum constants resolve by name, not by order.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment to a member.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }


    /// <summary>
    /// Describes which parts of a symbol are used implicitly.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default equals Itself, so its value is 1 and a check against Default cannot tell the two
        /// apart.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Itself is bit 1 and Members bit 2, so WithMembers sets both and equals 3.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used.
        /// </summary>
        Members = 2,

        /// <summary>
        /// Entity marked with attribute and all its members considered used.
        /// </summary>
        WithMembers = Itself | Members
    }

}
