using UnityEngine;
[System.Serializable]
public class sighted : MonoBehaviour
{
    /// <summary>
    /// Number of enemies currently seeing the player; the overlay shows while it is above zero.
    /// </summary>
    public int pods;
    
    public virtual void Update() {
        // Re-stretches the overlay every frame so it keeps covering the whole screen after a
        // resize; the inset is centred, hence the negative half-size offsets.
        if ((pods > 0)) {
            int userwidth1 = (-(Screen.width / 2));
            Rect pixelinset1 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset1.x = userwidth1;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset1;
            int userheight1 = (-(Screen.height / 2));
            Rect pixelinset2 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset2.y = userheight1;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset2;
            int screenw1 = Screen.width;
            Rect pixelinset3 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset3.width = screenw1;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset3;
            int screenh = Screen.height;
            Rect pixelinset4 = ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset;
            pixelinset4.height = screenh;
            ((GUITexture) GetComponent(typeof(GUITexture))).pixelInset = pixelinset4;
        }
        // At exactly zero the overlay component is removed, and the next enemy to spot the player
        // adds it again.
        if ((pods == 0)) {
            Object.Destroy(((GUITexture) GetComponent(typeof(GUITexture))));
        }
    }
}
