/*
 * Drives a head icon upload as a chain of three event listeners registered in Init. A selected
 * picture path is cropped at the big icon size of 256 by 256 into the external cache directory.
 * The cropped path is then uploaded, and the uploaded URL is added to the photo data before the
 * panel hides. The selfie and album buttons only start the SDK calls, and OnShow adjusts those
 * buttons per platform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;


class PanelHeadIcon : BasePanel
{
    private const int BIG_ICON_WIDTH = 256;
    private const int BIG_ICON_HEIGHT = 256;
    private const int SMALL_ICON_WIDTH = 48;
    private const int SMALL_ICON_HEIGHT = 48;
    private RawImage _bigHeadIcon;
    private RawImage _smallHeadIcon;
    private Text _originalInputPathTxt;
    private Text _cropBigImgPathTxt;
    private Text _cropSmallImgPathTxt;
    private Text _outputUrlTxt;


    private string originalInputPath;
    private string _selectInputPath;
    private string _cropImgPath;
    private string _outputUrl;

    private GameObject _albumPhoto;
    private GameObject _cameraPhoto;

    public PanelHeadIcon()
    {
        SetPanelPrefabPath("UI/Moment/PanelHeadIcon");
        AddPreLoadRes("UI/Moment/PanelHeadIcon", EResType.UI);
    }

    public override void Init()
    {
        _albumPhoto = m_tran.Find("select_pic").gameObject;
        _cameraPhoto = m_tran.Find("selfie").gameObject;

        AddEventListener<string>("ui_selectexternpic", (string path) =>
        {
            _selectInputPath = path;
            // The crop output keeps the source file name under the external cache directory, built
            // by plain concatenation, so ExternalCacheDir has to end with its own separator; a
            // path ending in pic.jpg gives ExternalCacheDir followed by pic.jpg.
            string cachedPath = ResourceManager.ExternalCacheDir + Path.GetFileName(path);
			Logger.Error("outputpath:" + cachedPath);
			// A null or empty selection stops the chain here, so no crop is requested.
			if (!string.IsNullOrEmpty(_selectInputPath))
            {
                SdkManager.CropPic(_selectInputPath, cachedPath, 1, 1, BIG_ICON_WIDTH, BIG_ICON_HEIGHT);
            }
        });

        AddEventListener<string, string>("ui_croppic", (string name, string path) =>
        {
            // Only the path argument of the crop and upload events is used; the name argument is
            // ignored.
            _cropImgPath = path;

            Logger.Error("crop path:" + path);

            SdkManager.UploadPic(path);
        });

        AddEventListener<string, string>("ui_uploadpic", (string name, string path) =>
        {
            _outputUrl = path;

            Logger.Error("outpput path:" + path);

            Singleton<PhotoDataManager>.Instance.AddUrl(path);

            // Storing the URL in the photo data is the last step, so the panel closes itself here.
            HidePanel();
        });
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("selfie")).onPointerClick += (go, evt) =>
        {
            SdkManager.SelfiePic();
        };
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (go, evt) =>
        {
            HidePanel();
        };
        UGUIClickHandler.Get(m_tran.Find("select_pic")).onPointerClick += (go, evt) =>
        {
            SdkManager.SelectPic();
        };
    }

    public override void OnShow()
    {
        // Only Android and iOS change the layout; on any other platform both buttons stay as the
        // prefab lays them out.
        if(Driver.m_platform == EnumPlatform.android)
        {
            ExtendFuncHelper.TrySetActive(_cameraPhoto, true);
        }
        else if (Driver.m_platform == EnumPlatform.ios)
        {
            // On iOS the selfie button is hidden and the album button is moved to a fixed local
            // position.
            ExtendFuncHelper.TrySetActive(_cameraPhoto, false);
            _albumPhoto.transform.localPosition = new Vector3(10.0f, 38.0f, 0.0f);
        }
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }
}
