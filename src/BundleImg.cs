/*
 * On start, loads a sprite by imgName from the asset bundle at path via the AssetBundleManager
 * singleton, shows it on this object's UI2DSprite and, if isMakePixel, sizes it pixel-perfect.
 */
using UnityEngine;

public class BundleImg : MonoBehaviour {
	private UI2DSprite sprite;
	public string path;
	public string imgName;

	public bool isMakePixel = true;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UI2DSprite>();

		sprite.sprite2D = GetBundleImg();

		if( isMakePixel ) {
			sprite.MakePixelPerfect();
		}
	}
	
	Sprite GetBundleImg(){
		Sprite spr = null;

		// The bundle URI is a fixed prefix, then path, then the .assetBundle suffix.
		string uri = "https://cdn.example/DuckOfTheDuck_Global/Android/" + path + ".assetBundle"; 

		spr = Singleton<AssetBundleManager>.Instance.getAssetBundle( uri ).LoadAsset<Sprite>( imgName );

		return spr;		
	}
	
}
