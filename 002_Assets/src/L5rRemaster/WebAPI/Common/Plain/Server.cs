/// <summary>
/// Lists the API servers the client can target, numbered 0 to 15. Each entry has a Name string, one
/// HostName per Region (ja and en) and an IsKey flag. Every entry gives the same en host string, so
/// only the ja hosts tell the entries apart. IsKey is true for Submit, ProductionAnother and
/// Production, and false for all the rest.
/// </summary>
internal enum Server
{
	/// <summary>
	/// Non is -1 and has none of the Name, HostName or IsKey attributes that every entry from 0 to
	/// 15 carries.
	/// </summary>
	Non = -1,
    [Name("development")]
    [HostName(Region.ja, "dev.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Development = 0,
    
    [Name("development2")]
    [HostName(Region.ja, "dev2.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Development2 = 1,
    
    [Name("staging")]
    [HostName(Region.ja, "stg.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Staging = 2,
    
    [Name("staging2")]
    [HostName(Region.ja, "stg2.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Staging2 = 3,
    
    [Name("qatest")]
    [HostName(Region.ja, "qa.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    QaTest = 4,
    
    [Name("prtest")]
    [HostName(Region.ja, "pr-stable.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    PrTest = 5,
    
    [Name("bench")]
    [HostName(Region.ja, "bench.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Bench = 6,
    
    [Name("beta")]
    [HostName(Region.ja, "beta.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    Beta = 7,
    
    [Name("branchdevelopment")]
    [HostName(Region.ja, "dev-branch.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    BranchDevelopment = 8,
    
    [Name("branchstaging")]
    [HostName(Region.ja, "stg-branch.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    BranchStaging = 9,
    
    [Name("branchqatest")]
    [HostName(Region.ja, "qa-branch.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    BranchQaTest = 10,
    
    /// <summary>
    /// Submit is the only IsKey entry whose Name does not start with "production".
    /// </summary>
    [Name("submit")]
    [HostName(Region.ja, "submit.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(true)]
    Submit = 11,
    
    [Name("productionstaging")]
    [HostName(Region.ja, "app-stg.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    ProductionStaging = 12,
    
    [Name("productionqatest")]
    [HostName(Region.ja, "app-qa.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(false)]
    ProductionQaTest = 13,
    
    /// <summary>
    /// ProductionAnother and Production give the same ja host, so a lookup by host alone can't tell
    /// them apart. Their Name strings differ.
    /// </summary>
    [Name("productionanother")]
    [HostName(Region.ja, "app.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(true)]
    ProductionAnother = 14,
    
    [Name("production")]
    [HostName(Region.ja, "app.game-api.example")]
    [HostName(Region.en, "未定")]
    [IsKey(true)]
    Production = 15,

	/// <summary>
	/// LimitValue is 16, one past Production, which equals the number of entries from 0 to 15.
	/// </summary>
	LimitValue = 16    
}
