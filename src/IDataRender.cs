/*
 * Render contract that takes its data as an untyped object, leaving casting to implementers.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IDataRender {
    void OnSetData(object data);
}
