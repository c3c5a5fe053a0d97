/*
 * A pack button that starts hidden once its pack is bought. With id -1, it plays a shrink-and-grow
 * tween and then opens the shop through the main camera's MenuAnim. Otherwise it calls
 * Init.BuyPack, and on success it refreshes the gem text, notifies the parent PilihLevel and hides
 * itself.
 */
using UnityEngine;
using DG.Tweening;

public class BuyPack : MonoBehaviour {
    [SerializeField] 
    int id;
    [SerializeField]
    GameObject[] listPack;

    void Start(){
        if (id == -1) {
            this.gameObject.SetActive(true);
        } else if (Init.buyedPack[id]) {
            this.gameObject.SetActive(false);
        }
    }

    void OnMouseDown(){
        Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
        if (id == -1) {
            // The shop opens only when the 0.35-second sequence finishes.
            DOTween.Sequence()
                .Insert(0f, transform.DOScale(0.2f, 0.15f).SetEase(Ease.InCubic)) //start scale down
                .Insert(0.2f, transform.DOScale(0.4f, 0.15f).SetEase(Ease.OutCubic)) //start scale up
                .OnComplete(bukaShop);
        } else if (Init.BuyPack(id)){
            MenuAnim.GEMTEXT.text   = Init.GEM.ToString();
            transform.parent.GetComponent<PilihLevel>().purchased();
            this.gameObject.SetActive(false);
        }
    }

    void bukaShop () {
        Camera.main.GetComponent<MenuAnim>().BukaShop();
    }
}
