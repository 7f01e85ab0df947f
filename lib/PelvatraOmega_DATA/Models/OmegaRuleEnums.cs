namespace PelvatraOmega_DATA.Models
{
    // The codes of the baseline rules' columns, and the codes of the older product's rule
    // definitions that the backup import turns into them.

    /// <summary>
    /// A comparison in an older rule definition.
    /// </summary>
    public enum RULE_OP_TYPE
    {
        CONDITION_TYPE_EQUAL,
        CONDITION_TYPE_GREATER,
        CONDITION_TYPE_LESS,
        CONDITION_TYPE_GREATER_EQUAL,
        CONDITION_TYPE_LESS_EQUAL,
        CONDITION_TYPE_NOT_EQUAL,
    }

    /// <summary>
    /// The value type of a registry condition in an older rule definition.
    /// </summary>
    public enum REG_TYPE
    {
        REG_TYPE_DWORD,
        REG_TYPE_SZ,
        REG_TYPE_MULTI_SZ,
        REG_TYPE_BINARY,
    }

    /// <summary>
    /// The value type of a registry rule's condition (REG_TYPE_1, REG_TYPE_2).
    /// </summary>
    public enum OMEGA_REG_TYPE
    {
        OMEGA_REG_DWORD,
        OMEGA_REG_SZ,
        OMEGA_REG_MULTI_SZ,
        OMEGA_REG_BINARY,
    }

    /// <summary>
    /// The comparison of a registry rule's condition (REG_COMPARE_1, REG_COMPARE_2).
    /// </summary>
    public enum OMEGA_REG_COMP_TYPE
    {
        OMEGA_REG_COMP_EQUAL,
        OMEGA_REG_COMP_NOT_EQUAL,
        OMEGA_REG_COMP_LESS_EQUAL,
        OMEGA_REG_COMP_GREATER_EQUAL,
    }

    /// <summary>
    /// The kind of an older AS/400 rule (the first field of its definition); any other value is
    /// a performance rule.
    /// </summary>
    public enum AS400RuleType
    {
        TEXT = 1,
        MSGQ = 2,
    }

    /// <summary>
    /// How an AS/400 rule matches its instance name (INSTANCE_CONDITION); the value of a
    /// containment test, as in the other rules' conditions.
    /// </summary>
    public enum AS400_COMP_MATCH_TYPE
    {
        CONDITION_TYPE_CONTAINS = 2,
    }

    /// <summary>
    /// The test of an AS/400 text rule (CONDITION).
    /// </summary>
    public enum MatchType
    {
        EXIST,
        NOT_EXIST,
        EQUALS,
        NOT_EQUALS,
        CONTAINS,
        NOT_CONTAINS,
    }

    /// <summary>
    /// Whether an AS/400 performance rule compares a percentage or a number (COMPARE).
    /// </summary>
    public enum MetricsType
    {
        PERC,
        INT,
    }

    /// <summary>
    /// What an AS/400 status rule tests of the active jobs (ACTIVE_JOB_TYPE).
    /// </summary>
    public enum ActiveJobFlag
    {
        Active_Jobs_Exist,
        Active_Jobs,
        Exclude_Active_Jobs,
    }

    /// <summary>
    /// How an AS/400 status rule matches its lists (the *_CONDITION columns).
    /// </summary>
    public enum StatusCondition
    {
        Contains,
    }

    /// <summary>
    /// The severity test of an AS/400 message-queue rule (SEVERITY_COMPARE).
    /// </summary>
    public enum MsgQ_Severity_Type
    {
        GREATER_OR_EQUALS,
        BETWEEN,
    }
}
