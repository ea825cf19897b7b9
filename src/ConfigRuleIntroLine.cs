/*
 * Serializable row that gives a Title and Content for each RuleTarget string.
 */
using UnityEngine;
using System;

[Serializable]
public class ConfigRuleIntroLine
{
    public string RuleTarget;

    public string Content;

    public string Title;
}
