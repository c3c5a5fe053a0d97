/*
 * Keeps a single copy of this object alive across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {


    public DontDestroy() {
    }

    void Awake() {
        // A surviving copy is recognised by the cc appended to its name.
        if (GameObject.Find(gameObject.name + "cc")) {
            Destroy(gameObject);
        }
        else {
            name = name + "cc";
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Update() {
    }

}
