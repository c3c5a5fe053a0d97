using UnityEngine;
using DG.Tweening;

public class AnimKotak : MonoBehaviour {

	public Sequence currSeq;
	private Vector3 size; // ukuran diam kotak

	// kotak muncul di level baru, satu per satu dari pojok kiri atas
	public void awal1(){
		gameObject.SetActive(true);
		size=transform.localScale;
		Kotak k=GetComponent<Kotak>();
		transform.localScale=new Vector3(0.0f,0.0f,size.z);
		DOTween.Sequence().Insert(0.3f+(k.indexI+k.indexJ)*0.05f,transform.DOScale(size,0.4f).SetEase(Ease.OutBack));
	}

	// kotak muncul saat main lagi
	public void awal2(){
		gameObject.SetActive(true);
		size=transform.localScale;
		transform.localScale=size*0.8f;
		transform.DOScale(size,0.2f).SetEase(Ease.OutQuad);
	}

	// aliran sampai di kotak ini
	public void anim1(){
		currSeq=DOTween.Sequence()
			.Insert(0.0f,transform.DOScale(size*0.85f,0.1f).SetEase(Ease.OutQuad))
			.Insert(0.1f,transform.DOScale(size,0.15f).SetEase(Ease.OutBack));
	}

	// diamond terisi warna yang sama
	public void animStar(){
		Transform star=transform.GetChild(1);
		star.gameObject.SetActive(true);
		Vector3 size=star.localScale;
		Vector3 rot=star.eulerAngles;
		rot.z+=90.0f;
		DOTween.Sequence()
			.Insert(0.0f,star.DOScale(size*1.5f,0.3f).SetEase(Ease.OutCubic))
			.Insert(0.0f,star.DORotate(rot,0.6f).SetEase(Ease.OutCubic))
			.Insert(0.3f,star.DOScale(size,0.3f).SetEase(Ease.InCubic));
	}

	// semua kotak jadi putih di akhir, lalu hilang
	public void anim3(){
		GetComponent<Collider2D>().enabled=false;
		for(int i=0;i<transform.childCount;i++){
			SpriteRenderer sprite=transform.GetChild(i).GetComponent<SpriteRenderer>();
			if(sprite!=null && transform.GetChild(i).gameObject.activeSelf){
				Color putih=Color.white;
				putih.a=sprite.color.a;
				sprite.DOColor(putih,0.3f);
			}
		}
		DOTween.Sequence().Insert(0.3f,transform.DOScale(new Vector3(0.0f,0.0f,transform.localScale.z),0.3f).SetEase(Ease.InBack)).OnComplete(hapus);
	}

	void hapus(){
		Destroy(gameObject);
	}
}
