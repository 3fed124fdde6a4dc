/*
 * Shows one character's acrylic stand image and sizes it by the chosen size. On Awake, Init loads
 * the sprite for the inspector-set character through OnChangeAcrylic, then sets the widget's size
 * again. ChangeAcrylic fetches the sprite by name from a loaded asset bundle and resizes the
 * widget the same way. The widget returns to the sprite's pixel size with a free aspect ratio,
 * then scales by height so the width follows.
 */
using UnityEngine;

public class AcrylicInfo : MonoBehaviour
{
    public enum SIZE
    {
        SMALL,
        LARGE
    }
    
    /// <summary>
    /// Character whose stand Init shows on Awake; later calls to OnChangeAcrylic do not update this
    /// field.
    /// </summary>
    public CHARACTERS chr;
    public SIZE size;
    
    public UI2DSprite acrylicImg;
    public UILabel nameLabel;

    
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// MakePixelPerfect resets the widget to the sprite's pixel size, so scaling again here does
    /// not compound. A 500-pixel-tall SMALL sprite still ends at 450, not 405.
    /// </summary>
    private void Init()
    {
        OnChangeAcrylic(chr);
        // The ratio must be Free while resetting to pixel size; under BasedOnHeight the width
        // would be derived rather than taken from the sprite.
        acrylicImg.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        acrylicImg.MakePixelPerfect();
        acrylicImg.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        switch (size)
        {
            case SIZE.SMALL:
                // Convert.ToInt32 rounds halves to even, so a height of 455 becomes 409.5 and then
                // 410.
                acrylicImg.height = System.Convert.ToInt32(acrylicImg.height * 0.9f);
                break;
            case SIZE.LARGE:
                acrylicImg.height = System.Convert.ToInt32(acrylicImg.height * 1.0f);
                break;
        }
    }

    /// <summary>
    /// A positive _num picks a numbered variant. WOOBIN with 2 gives "08_acrylic_stand_c_1_2",
    /// while 0 or a negative number keeps the base name.
    /// </summary>
    public void OnChangeAcrylic(CHARACTERS _chr, int _num = 0)
    {
        string _imgName = GetImgName(_chr);
        if (_num > 0) _imgName = string.Format("{0}_{1}", _imgName, _num);
        ChangeAcrylic(_imgName);
    }
    
    private void ChangeAcrylic(string _imgName)
    {
        string _path = "https://cdn.example/DuckOfTheDuck_Global/Android/Acrylic.assetBundle";
        // Requires the bundle to be loaded already in AssetBundleManager under this path; the
        // sprite is looked up by asset name.
        Sprite _sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(_path).LoadAsset<Sprite>(_imgName);
        acrylicImg.sprite2D = _sprite;
        acrylicImg.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        acrylicImg.MakePixelPerfect();
        acrylicImg.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        switch (size)
        {
            case SIZE.SMALL:
                acrylicImg.height = System.Convert.ToInt32(acrylicImg.height * 0.9f);
                break;
            case SIZE.LARGE:
                acrylicImg.height = System.Convert.ToInt32(acrylicImg.height * 1.0f);
                break;
        }
    }
    
    /// <summary>
    /// Maps each of the six listed characters to its stand sprite name; no name is assigned for any
    /// other value.
    /// </summary>
    private string GetImgName(CHARACTERS _chr)
    {
        string _imgName = string.Empty;
        switch (_chr)
        {
            case CHARACTERS.HEROINE: _imgName = "08_acrylic_stand_c_0"; break;
            case CHARACTERS.WOOBIN: _imgName = "08_acrylic_stand_c_1"; break;
            case CHARACTERS.HAEJIN: _imgName = "08_acrylic_stand_c_2"; break;
            case CHARACTERS.DOWON: _imgName = "08_acrylic_stand_c_3"; break;
            case CHARACTERS.TAEHEE: _imgName = "08_acrylic_stand_c_4"; break;
            case CHARACTERS.PARANG: _imgName = "08_acrylic_stand_c_5"; break;
            default: break;
        }
        return _imgName;
    }
}
