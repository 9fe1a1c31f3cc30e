internal enum SymbolType
{
	Non,
	[NameText("C_PARAMETER_PAYMENT_METHOD_TYPE_SILVER_SYMBOL")]
	Silver,
	[NameText("C_PARAMETER_PAYMENT_METHOD_TYPE_GOLD_SYMBOL")]
	Gold,
	[NameText("C_PARAMETER_PAYMENT_METHOD_TYPE_PLATINUM_SYMBOL")]
	Platinum,
	[NameText("C_PARAMETER_PAYMENT_METHOD_TYPE_AGITO_SYMBOL")]
	Agito,
	LimitValue,
	None = Non	// (the callers' name for no symbol)
}
