/*
 * Holds the count that AI instances raise when they start seeing the player and lower when they
 * lose sight or die; while it is positive the GUITexture added by AI is stretched over the screen,
 * and at zero it is destroyed.
 */
using UnityEngine;
[System.Serializable]
public class sighted : MonoBehaviour
{
    public int pods;
    
    public virtual void Update() {
        if ((pods > 0)) {
            Rect pixelinset1 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            // Insets are centered: at 1920x1080 the rectangle becomes (-960, -540, 1920, 1080).
            pixelinset1.x = -(Screen.width / 2);
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset1;
            Rect pixelinset2 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset2.y = -(Screen.height / 2);
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset2;
            Rect pixelinset3 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset3.width = Screen.width;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset3;
            Rect pixelinset4 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset4.height = Screen.height;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset4;
        }
        if ((pods == 0)) {
            Object.Destroy(((GUITexture) GetComponent(typeof(GUITexture))));
        }
    }
}
