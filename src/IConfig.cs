/*
 * Config contract: load from text, export back to text, rebuild the dictionary, clear.
 */
using UnityEngine;

public interface IConfig
{
	void Load(string content);
	string Export();
	void ReBuildDic();
	void Clear();
}
