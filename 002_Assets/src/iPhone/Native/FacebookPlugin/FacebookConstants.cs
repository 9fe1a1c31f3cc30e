/// <summary>
/// Options for a Facebook session's default audience and login behaviour.
/// </summary>
public enum FacebookSessionDefaultAudience
{
    None,OnlyMe,Friends,Everyone
}
public enum FacebookSessionLoginBehavior
{
	SSO_ONLY,
	SSO_WITH_FALLBACK,
	SUPPRESS_SSO
}
