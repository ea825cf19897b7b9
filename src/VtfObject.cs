/*
 * Gives each instance an id made of a random number joined to its hash code.
 */
using System;

public class VtfObject
{
    private string m_id;
    public VtfObject()
    {
        m_id = UnityEngine.Random.Range(0, 1000000).ToString() + this.GetHashCode();
    }

   protected string id
    {
        get
        {
            return m_id;
        }
    }
}
