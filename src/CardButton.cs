using UnityEngine;

/// <summary>A card of the hall's card carousel, knowing where it stands (left, middle, right or back).</summary>
internal class CardButton : MonoBehaviour
{
    public location m_location = location.middle;

    public location GetLocation()
    {
        return m_location;
    }
}
