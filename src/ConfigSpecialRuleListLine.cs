/*
 * Serializable row that maps a MatchRule string to a RuleName and an integer RuleType.
 */
using System;
[Serializable]
public class ConfigSpecialRuleListLine
{
    public string MatchRule;
	public string RuleName;
	public int RuleType;
}
