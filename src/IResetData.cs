/*
 * Single-method contract for types that can reset their own data.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IResetData {
    void ResetData();
}
