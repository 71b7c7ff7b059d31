/*
 * Each public method flips the enabled flag of one camera effect component on this same
 * GameObject, turning it off if on and on if off. The five methods are independent, so several
 * effects can be active together. Every access looks the component up again with GetComponent, so
 * that component must exist on this object or the call throws.
 */
using UnityEngine;

public class CameraEffectsToggler : MonoBehaviour {
    public void toggleVignetting() {
        // Changing enabled makes Unity run the effect's OnEnable or OnDisable, which switches the
        // effect on or off.
        if(gameObject.GetComponent<Vignetting>().enabled) {
            gameObject.GetComponent<Vignetting>().enabled = false;
        }else{                 
            gameObject.GetComponent<Vignetting>().enabled = true;
        }
    }

    public void toggleOldMovie() {
        if(gameObject.GetComponent<CameraFilterPack_TV_Old_Movie>().enabled) {
            gameObject.GetComponent<CameraFilterPack_TV_Old_Movie>().enabled = false;
        }else{                 
            gameObject.GetComponent<CameraFilterPack_TV_Old_Movie>().enabled = true;
        }
    }

    public void toggleGlitch() {
        if(gameObject.GetComponent<GlitchEffect>().enabled) {
            gameObject.GetComponent<GlitchEffect>().enabled = false;
        }else{                 
            gameObject.GetComponent<GlitchEffect>().enabled = true;
        }
    }

    public void toggleArcade() {
        if(gameObject.GetComponent<CameraFilterPack_TV_ARCADE>().enabled) {
            gameObject.GetComponent<CameraFilterPack_TV_ARCADE>().enabled = false;
        }else{                 
            gameObject.GetComponent<CameraFilterPack_TV_ARCADE>().enabled = true;
        }
    }

    public void toggleDisorted() {
        if(gameObject.GetComponent<CameraFilterPack_TV_Distorted>().enabled) {
            gameObject.GetComponent<CameraFilterPack_TV_Distorted>().enabled = false;
        }else{                 
            gameObject.GetComponent<CameraFilterPack_TV_Distorted>().enabled = true;
        }
    }
}
