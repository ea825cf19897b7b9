/*
 * Turns a trigger volume into a bounce pad. Init stores the bounce settings and can load an effect
 * prefab to place on the pad. When a CharacterController in the main or DMM player layers enters
 * the trigger, a mainplayer_bounce event carries these settings. On exit the same event is sent
 * with false and zeroed values.
 */
using UnityEngine;

/// <summary>
/// 把玩家弹起来
/// </summary>
public class SpringEvent : MonoBehaviour
{
    public float jumpHeight;
    public bool forceMove;
    public Vector3 moveDir;
    public float forceSpeed;

    #region 外部接口
    public void Init(string effect, float diameter, float effectOffSet, float jumpHeight, bool forceMove, Vector3 moveDir, float forceSpeed)
    {
        this.jumpHeight = jumpHeight;
        this.forceMove = forceMove;
        this.moveDir = moveDir;
        this.forceSpeed = forceSpeed;

        //缺省值
        if (string.IsNullOrEmpty(effect) || effect.ToLower() == "null")
        {
            return;
        }

		string path = PathHelper.GetEffectPrefabPath(effect);
        ResourceManager.LoadBattlePrefab(path, (go, crc) =>
        {
            if (go == null)
            {
                Logger.Error("Effect gameObject is null! name:" + effect);
                return;
            }
            Transform transGo = go.transform;

            // The effect goes under the first child when there is one, and otherwise under this
            // object.
            transGo.SetParent(transform.childCount == 0 ? transform : transform.GetChild(0));

            transGo.localEulerAngles = new Vector3(90, 0, 0);
            transGo.localPosition = new Vector3(0, effectOffSet, 0);
            // X and Z are scaled by diameter over 5, so a diameter of 10 gives 2; Y keeps the
            // prefab's scale.
            transGo.localScale = new Vector3(diameter / 5, transGo.localScale.y, diameter / 5);
        });
    }
    #endregion
     
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.IsInLayerMask((GameSetting.LAYER_MASK_MAIN_PLAYER | GameSetting.LAYER_MASK_DMM_PLAYER)) && other is CharacterController)
        {
            GameDispatcher.Dispatch<bool, float, bool, Vector3, float>("mainplayer_bounce", true, jumpHeight, forceMove, moveDir, forceSpeed);
        }
    }  

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.IsInLayerMask((GameSetting.LAYER_MASK_MAIN_PLAYER | GameSetting.LAYER_MASK_DMM_PLAYER)) && other is CharacterController)
        {
            GameDispatcher.Dispatch<bool, float, bool, Vector3, float>("mainplayer_bounce", false, 0, false, Vector3.zero, 0);
        }
    }

}
