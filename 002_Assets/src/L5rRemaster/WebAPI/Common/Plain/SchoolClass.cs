/// <summary>
/// Class0 to Class12 take values 0 to 12, each with its own NameText key.
/// </summary>
internal enum SchoolClass
{
	[NameText("C_PARAMETER_SCHOOL_CLASS_0")]
	Class0,
	[NameText("C_PARAMETER_SCHOOL_CLASS_1")]
	Class1,
	[NameText("C_PARAMETER_SCHOOL_CLASS_2")]
	Class2,
	[NameText("C_PARAMETER_SCHOOL_CLASS_3")]
	Class3,
	[NameText("C_PARAMETER_SCHOOL_CLASS_4")]
	Class4,
	[NameText("C_PARAMETER_SCHOOL_CLASS_5")]
	Class5,
	[NameText("C_PARAMETER_SCHOOL_CLASS_6")]
	Class6,
	[NameText("C_PARAMETER_SCHOOL_CLASS_7")]
	Class7,
	[NameText("C_PARAMETER_SCHOOL_CLASS_8")]
	Class8,
	[NameText("C_PARAMETER_SCHOOL_CLASS_9")]
	Class9,
	[NameText("C_PARAMETER_SCHOOL_CLASS_10")]
	Class10,
	[NameText("C_PARAMETER_SCHOOL_CLASS_11")]
	Class11,
	[NameText("C_PARAMETER_SCHOOL_CLASS_12")]
	Class12,
	/// <summary>
	/// Kind is 13, the number of classes from Class0 to Class12.
	/// </summary>
	Kind,
	/// <summary>
	/// SystemNon sits at -1, outside the class range, and has no NameText.
	/// </summary>
	SystemNon = -1,
	/// <summary>
	/// Normal aliases Class0 (value 0) and reuses the same NameText key.
	/// </summary>
	[NameText("C_PARAMETER_SCHOOL_CLASS_0")]
	Normal = Class0
}
