/*
 * Renders the attached camera into an offscreen texture sized by the object's BoxCollider. The
 * result is returned as a texture, as a sprite, or as a sprite also saved as a PNG under
 * persistentDataPath. takeScreenShotTexture updates resWidth and resHeight from the collider
 * first, and the two sprite methods then use those new sizes for their rectangles.
 */
using UnityEngine;
using System.IO;
using System;

public class screenShot : MonoBehaviour {
    int resWidth = 2550;
    int resHeight = 3300;
    bool takeHiResShot;

    static string fName;

    public static string ScreenShotName(int width, int height)
    {
        // The file name carries the width, height and local time, so shots taken in different
        // seconds get different names.
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                             Application.persistentDataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    public Sprite takeScreenShotFile()
    {
        Texture2D last = takeScreenShotTexture();

        byte[] bytes = last.EncodeToPNG();
        string filename = ScreenShotName(resWidth, resHeight);

        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(filename);

        // The sprite covers the whole texture, with its pivot at the centre.
        return Sprite.Create(last, new Rect(0, 0, resWidth, resHeight), new Vector2(0.5f, 0.5f));
    }

    public Sprite takeScreenShotSprite()
    {
        Texture2D last = takeScreenShotTexture();
        return Sprite.Create(last, new Rect(0, 0, resWidth, resHeight), new Vector2(0.5f, 0.5f));
    }

    public Texture2D takeScreenShotTexture()
    {
        Camera camera = GetComponent<Camera>();
        //사진을 찍기위한 BoxCollider를 붙여줌.
        BoxCollider coll = GetComponent<BoxCollider>();
        // Collider sizes are cut to whole pixels and become the capture size.
        resWidth = (int) coll.size.x;
        resHeight = (int) coll.size.y;

        setCaremaSize(camera, resHeight);

        // The camera is enabled only for the capture and turned off again at the end.
        camera.enabled = true;
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        camera.targetTexture = rt;
        // RGB24 keeps no alpha channel, so transparent areas come out opaque.
        Texture2D last = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);        
        camera.Render();
        // rt must be active for ReadPixels to copy from it. Afterwards targetTexture and active
        // are cleared so the camera and later reads go back to the screen.
        RenderTexture.active = rt;
        last.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        camera.enabled = false;
        // Apply uploads the copied pixels so the texture can be drawn or used in a sprite.
        last.Apply();

        return last;
    }

    //박스크기가  1280이면 카메라 포지션이 1임, (1280/1280)=1
    //800이면 카메라 포지션이 0.625
    private void setCaremaSize(Camera cam, float boxYsize)
    {
        float standardDis = 1280f;
        cam.orthographicSize = boxYsize / standardDis;
    }
}
