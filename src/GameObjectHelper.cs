/*
 * Static helpers for GameObject hierarchies: depth-first searches and visits over child
 * transforms, finding or adding components and named children, building path and name strings, and
 * setting transforms from float arrays. CombineMesh groups active mesh renderers under a root by
 * shared material and merges each group into one new child object. The searches are recursive and
 * visit each node before its own children and before its later siblings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectHelper {

    /// <summary>
    /// Depth-first search that excludes transFrom itself. A child's whole subtree is searched
    /// before its next sibling, so the result is the first match in that order, not the shallowest
    /// one.
    /// </summary>
    public static Transform FindChildByTraverse(Transform transFrom, string strName, bool ignoreCase = false) {
        if (transFrom == null) {
            return null;
        }

        Transform trans = null;
        Transform transChild = null;
        int count = transFrom.childCount;
        for (int i = 0; i < count; i++) {
            transChild = transFrom.GetChild(i);
            if (!ignoreCase) {
                if (transChild.name == strName) {
                    trans = transChild;
                    break;
                }
            } else {
                // Case-insensitive matching lowercases both sides before comparing them.
                if(transChild.name.ToLower()==strName.ToLower()){
                    trans=transChild;
                    break;
                }
            }

            Transform tc = FindChildByTraverse(transChild, strName, ignoreCase);
            if (tc != null) {
                trans = tc;
                break;
            }
        }
        return trans;
    }

    /// <summary>
    /// Calls funCallBack on every descendant in pre-order, and on the root first when includeSelf
    /// is true.
    /// </summary>
    public static void VisitChildByTraverse(Transform transform, Action<GameObject> funCallBack, bool includeSelf = false) {
        if (includeSelf) {
            funCallBack(transform.gameObject);
        }

        VisitChild(transform, funCallBack);
    }

    private static void VisitChild(Transform transFrom, Action<GameObject> funCallBack) {
        if(transFrom==null){
            return;
        }

        Transform transChild = null;
        int count = transFrom.transform.childCount;
        for (int i = 0; i < count; i++) {
            transChild = transFrom.transform.GetChild(i);
            funCallBack(transChild.gameObject);
            VisitChild(transChild,funCallBack);
        }
    }

    /// <summary>
    /// Collects the descendants, not transParent itself, that have a T component, in pre-order.
    /// listRet is always a new list, and it is empty when transParent is null.
    /// </summary>
    public static void FindChildrenByComponent<T>(Transform transParent, out List<GameObject> listRet) where  T: Component{
        listRet = new List<GameObject>();
        if (transParent==null) {
            return;
        }

        Transform child = null;
        int childCount = transParent.childCount;
        for (int i = 0; i < childCount; i++) {
            child = transParent.GetChild(i);
            T t = child.gameObject.GetComponent<T>();
            if (t != null) {
                listRet.Add(child.gameObject);
            }
            List<GameObject> listChild;
            FindChildrenByComponent<T>(child,out listChild);
            listRet.AddRange(listChild);
        }
    }

    /// <summary>
    /// Appends to the caller's list rather than replacing it, so the list must already exist.
    /// Unlike FindChildrenByComponent, this includes transParent itself.
    /// </summary>
    public static void GetComponentsByTraverse<T>(Transform transParent,ref List<T> listRet) where T:Component{
        if(transParent==null){
            return ;
        }

        T t = transParent.gameObject.GetComponent<T>();
        if (t != null) {
            listRet.Add(t);
        }

        Transform child = null;
        int childCount = transParent.childCount;
        for (int i = 0; i < childCount; i++) {
            child = transParent.GetChild(i);
            GetComponentsByTraverse<T>(child,ref listRet);
        }
    }

    /// <summary>
    /// Returns the first T found on go or under it, checking go first and then its subtrees
    /// depth-first; it returns null if there is none.
    /// </summary>
    public static T GetComponentsByTraverse<T>(GameObject go) where T:Component {
        if(go==null){
            return null;
        }

        T t = go.GetComponent<T>();
        if (t != null) {
            return t;
        }

        Transform trans = go.transform;
        int childCount = trans.childCount;
        for (int i = 0; i < childCount; i++) {
            GameObject goChild = trans.GetChild(i).gameObject;
            t = goChild.GetComponent<T>();
            if (t != null) {
                return t;
            }

            T tc = GetComponentsByTraverse<T>(goChild);
            if (tc != null) {
                return tc;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the existing T on go or adds a new one, so the caller gets null only when go is
    /// null.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component {
        if (go == null) {
            return null;
        }

        T c = go.GetComponent<T>();
        if (c == null) {
            c = go.AddComponent<T>();
        }
        return c;
    }

    /// <summary>
    /// GameObject.FindChild 只能查找子对象的第一层
    /// </summary>
    public static GameObject GetChildGameObjectFirstLayer(Transform transParent,string strChildName,bool bCreateIfNotFound=false) {
        if (transParent == null) {
            return null;
        }

        // Whether the child is found or created here, it is reset below to local zero position,
        // zero rotation and unit scale.
        Transform trans = transParent.FindChild(strChildName);
        if (trans == null) {
            if (bCreateIfNotFound) {
                GameObject goTmp = new GameObject();
                goTmp.name = strChildName;
                goTmp.transform.parent = transParent;
                trans = goTmp.transform;
            }
        }
        if (trans == null) {
            return null;
        }
        trans.localPosition = Vector3.zero;
        trans.localEulerAngles = Vector3.zero;
        trans.localScale = Vector3.one;
        return trans.gameObject;
    }

    /// <summary>
    /// Unlike GetChildGameObjectFirstLayer, this leaves an existing child's transform as it is.
    /// </summary>
    public static GameObject CreateChildIfNotExisted(Transform transParent, string strChildName) {
        if (transParent == null) {
            return null;
        }

        GameObject go = null;
        Transform trans = transParent.Find(strChildName);
        if (trans == null) {
            go = new GameObject(strChildName);
            go.transform.SetParent(transParent);
        } else {
            go = trans.gameObject;
        }
        return go;
    }

    /// <summary>
    /// 获取层级路径字符串
    /// </summary>
    public static string GetHierarchyPath(GameObject go) {
        if (go == null) {
            return "";
        }

        string strPath = go.name;
        Transform parent = go.transform.parent;
        while (parent != null) {
            strPath = string.Format("{0}/{1}", parent.name, strPath);
            parent = parent.parent;
        }
        return strPath;
    }

    public static string GetNameWithoutClone(string clonePrefabName) {
        if (string.IsNullOrEmpty(clonePrefabName)) {
            return "";
        }

        // Cuts at the last "(Clone)", so "Enemy(Clone)" gives "Enemy" and "A(Clone)(Clone)" gives
        // "A(Clone)".
        int index=clonePrefabName.LastIndexOf("(Clone)");
        if (index >= 0) {
            return clonePrefabName.Substring(0,index);
        }
        return clonePrefabName;
    }

    #region combine mesh
    class MeshData {
        public CombineInstance ci;
        public MeshFilter mf;
        public MeshRenderer mr;
    }
    /// <summary>
    /// Returns null for a null root, and otherwise the new combined objects, which is an empty list
    /// when no material is shared by two or more meshes.
    /// </summary>
    public static List<GameObject> CombineMesh(Transform root) {
        if (root==null) {
            return null;
        }

        List<GameObject> listRet = new List<GameObject>();
        Dictionary<Material, List<MeshData>> dic = new Dictionary<Material, List<MeshData>>();
        root.VisitChild((child) => {
            if(!child.activeInHierarchy){
                return; 
            }

            // Objects made by an earlier call are skipped, and the renderers they replaced are
            // disabled, so calling this again does not combine meshes twice.
            if (child.name.StartsWith("CombineMesh_")) {
                return;
            }
           
            MeshFilter mf = child.GetComponent<MeshFilter>();
            MeshRenderer mr = child.GetComponent<MeshRenderer>();
            if (mf != null && mr != null && mr.enabled) {
                MeshData md = new MeshData();
                md.mf = mf;
                md.mr = mr;
                md.ci = new CombineInstance();
                md.ci.mesh = mf.sharedMesh;
                // Each mesh is baked with its world matrix, so the combined vertices are in world
                // space.
                md.ci.transform = mf.transform.localToWorldMatrix; 
                List<MeshData> liMeshData = null;
                // Grouping uses only the renderer's first shared material.
                Material sm = mr.sharedMaterial;
                dic.TryGetValue(sm, out liMeshData);
                if (liMeshData == null) {
                    liMeshData = new List<MeshData>();
                    dic.Add(sm, liMeshData);
                }
                liMeshData.Add(md);
            }
        },true);

        foreach (var kvp in dic) {
            List<MeshData> liMeshData = kvp.Value;
            // A material used by one mesh only is left as it is.
            if (liMeshData.Count > 1) {
                CombineInstance[] combines = new CombineInstance[liMeshData.Count];
                for (int i = 0; i < liMeshData.Count; i++) {
                    combines[i] = liMeshData[i].ci;
                }
                Mesh mesh = new Mesh();
                mesh.name = "CombineMesh_" + kvp.Key.name;
                mesh.CombineMeshes(combines);
                for (int i = 0; i < liMeshData.Count; i++) {
                    // The original renderers are disabled, not destroyed, so they still exist and
                    // can be turned back on.
                    liMeshData[i].mr.enabled = false;
                }
                GameObject go = new GameObject();
                go.name = "CombineMesh_" + kvp.Key.name;
                MeshFilter mf = go.AddComponent<MeshFilter>();
                MeshRenderer mr = go.AddComponent<MeshRenderer>();
                mf.sharedMesh = mesh;
                mr.sharedMaterial = kvp.Key;
                mr.useLightProbes = true;
                Transform trans = go.transform;
                trans.SetParent(root);
                // The combined object sits at the world origin with zero rotation, so its
                // world-space vertices land where the original meshes were.
                trans.position = Vector3.zero;
                trans.eulerAngles = Vector3.zero;
                listRet.Add(go);
            }
        }
        return listRet;
    }
    #endregion

    public static void SetSceneItemPos(GameObject go, float[] pos, float[] scale) {
        if (go == null) {
            return;
        }

        Transform trans = go.transform;
        // pos holds the world position in elements 0 to 2 and the Euler angles in 3 to 5; scale
        // holds the local scale in 0 to 2.
        trans.position = new Vector3(pos[0], pos[1], pos[2]);
        trans.eulerAngles = new Vector3(pos[3], pos[4], pos[5]);
        trans.localScale = new Vector3(scale[0], scale[1], scale[2]);
    }

    public static void RefreshMaterial(Transform root) {
    }

    public static void UseLightProbe(Transform root) {
        if (root == null) {
            return;
        }

        // This includes root's own renderer; without an includeInactive argument,
        // GetComponentsInChildren skips inactive objects.
        Renderer[] rs= root.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++) {
            rs[i].useLightProbes = true;
            rs[i].castShadows = false;
            rs[i].receiveShadows = false;
        }
    }
}
