/*
 * Keeps the HUD weapon readout in step with the PlayerWeapons component, which it finds by type
 * whenever its reference is still null. Each frame it redraws the clip/reserve text and gun icon
 * only when they change, clears them for the knife or unarmed, refreshes the grenade count and
 * shows a rewarded-video button when the clip runs low and an ad is ready. Three seconds after
 * Start it grants the weapons flagged as bought in PlayerPrefs. setWeapon grants and selects one
 * weapon after a one-second delay. Each completed video adds five more bullets than the last.
 */
using UnityEngine;
using UnityEngine.UI;
using AdsManagerManual;
using DialogueManagerManual;

public class GunDataManager : MonoBehaviour {
    public Image GunImage;
    public Text GunBullets;
    public Text grenadesTxt;
    public GameObject GrenadeBtnObj;
    
    /// <summary>
    /// weaponOrder index whose icon is shown; it also indexes GunIcons. The value -1 means no icon,
    /// so any drawn gun counts as a change.
    /// </summary>
    public int CurrentGunIndex;
    public Sprite[] GunIcons;

    PlayerWeapons Weapons;

    /// <summary>
    /// The last clip, reserve and grenade counts written to the HUD. The bullet pair is compared
    /// each frame so the text is only rebuilt when a value changes.
    /// </summary>
    int totalBullets;
    int clipBullet;
    int totalGrenades;

    public GameObject VideoBtn;

	public bool isWatchingVideo;

	public GameObject OnScreenAlert;

    void Start()

    {
        if (DialogueManager.Instance)
        {
            DialogueManager.Instance.setCanvasParent(gameObject);
        }
        // Runs after three seconds; updateWeaponPurchases looks up PlayerWeapons itself if it is
        // still missing.
        Invoke("updateWeaponPurchases",3.0f);
    }

    /// <summary>
    /// Multiplier for rewarded videos. It starts at 1 and rises by one per completed video, so the
    /// grants are 5, 10, then 15 bullets and the cash requests are 10, 20, then 30.
    /// </summary>
    int counterValue = 1;
    void Update()
    {
         if(Weapons == null)
        {
            Weapons = FindObjectOfType<PlayerWeapons>();
        }

         // The knife and "!Unarmed" are recognised by GameObject name and get no ammo readout.
         if(Weapons != null && Weapons.CurrentWeaponBehaviorComponent.name != "Knife" && Weapons.CurrentWeaponBehaviorComponent.name != "!Unarmed")
        {
            
            // Rebuilt only on change; a clip of 12 and a reserve of 60 show "12/60".
            if (Weapons.CurrentWeaponBehaviorComponent.bulletsLeft != clipBullet || Weapons.CurrentWeaponBehaviorComponent.ammo != totalBullets)
            {
                clipBullet = Weapons.CurrentWeaponBehaviorComponent.bulletsLeft;
                totalBullets = Weapons.CurrentWeaponBehaviorComponent.ammo;
                GunBullets.text = clipBullet.ToString() + "/" + totalBullets.ToString();
            }

           
            

            if (CurrentGunIndex != Weapons.currentWeapon){
                CurrentGunIndex = Weapons.currentWeapon;
                GunImage.overrideSprite = GunIcons[CurrentGunIndex];
            }
        }
        else{
            GunBullets.text = string.Empty;
            GunImage.overrideSprite = null;
            // Forget the shown counts and slot so a firearm drawn again rebuilds its text and icon.
            clipBullet = -1;
            CurrentGunIndex = -1;
        }
		
		// While a grenade is owned, the button is shown and the count refreshes every frame.
		if (Weapons.GrenadeWeaponBehaviorComponent.haveWeapon)
		{
			GrenadeBtnObj.SetActive(Weapons.GrenadeWeaponBehaviorComponent.haveWeapon);
			grenadesTxt.text = Weapons.GrenadeWeaponBehaviorComponent.ammo.ToString();
		}
        

        // The video button needs no video in progress, a firearm in hand, a clip of 2 or fewer
        // bullets and an AdsManager present. It then shows only if either rewarded ad source is
        // loaded.
        if (!isWatchingVideo && Weapons.CurrentWeaponBehaviorComponent.name != "Knife" && Weapons.CurrentWeaponBehaviorComponent.name != "!Unarmed" && Weapons.CurrentWeaponBehaviorComponent.bulletsLeft <= 2 && AdsManager.Instance){
            if (AdsManager.Instance.isReadyUnityAdsRewarded() || AdsManager.Instance.isRewardBaseLoaded())
            {
                
                VideoBtn.SetActive(true);
            }
            else{
                VideoBtn.SetActive(false);
            }
        }
        else{
            VideoBtn.SetActive(false);
        }

    }

    int weaponID;
    int bullets;

    /// <summary>
    /// Stores the weapon id and bullet count for setWwaponobj, which runs one second later through
    /// Invoke.
    /// </summary>
    public void setWeapon(int wID,int b)
    {
        weaponID = wID;
        bullets = b;
        print(weaponID + "   " + b);
        if (Weapons == null)
        {
            Weapons = FindObjectOfType<PlayerWeapons>();
        }
        Invoke("setWwaponobj", 1.0f);
    }

    /// <summary>
    /// Marks the weapon as owned, starts its selection coroutine after stopping this component's
    /// coroutines, then empties the clip and puts the given count in reserve.
    /// </summary>
    void setWwaponobj()
    {
        Weapons.weaponOrder[weaponID].GetComponent<WeaponBehavior>().haveWeapon = true;
        StopAllCoroutines();
        StartCoroutine(Weapons.SelectWeapon(weaponID, false, false));
        Weapons.weaponOrder[weaponID].GetComponent<WeaponBehavior>().bulletsLeft = 0;
        Weapons.weaponOrder[weaponID].GetComponent<WeaponBehavior>().ammo = bullets;
        CancelInvoke("setWeaponobj");
    }

    /// <summary>
    /// For each PlayerPrefs flag equal to 1, it marks the weapon in a fixed weaponOrder slot as
    /// owned, empties its clip and fills its reserve to maxAmmo. The slots are Shotgun 3, MP5 4,
    /// AK47 5, M4Rifle 6 and SniperRifle 7.
    /// </summary>
    void updateWeaponPurchases()
    {
        if(Weapons == null)
        {
            Weapons = FindObjectOfType<PlayerWeapons>();
        }

        if (PlayerPrefs.GetInt("MP5") == 1){
            Weapons.weaponOrder[4].GetComponent<WeaponBehavior>().haveWeapon = true;
            Weapons.weaponOrder[4].GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Weapons.weaponOrder[4].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[4].GetComponent<WeaponBehavior>().maxAmmo;
        }

        if (PlayerPrefs.GetInt("Shotgun") == 1)
        {
            Weapons.weaponOrder[3].GetComponent<WeaponBehavior>().haveWeapon = true;
            Weapons.weaponOrder[3].GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Weapons.weaponOrder[3].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[3].GetComponent<WeaponBehavior>().maxAmmo;
        }

        if (PlayerPrefs.GetInt("M4Rifle") == 1)
        {
            Weapons.weaponOrder[6].GetComponent<WeaponBehavior>().haveWeapon = true;
            Weapons.weaponOrder[6].GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Weapons.weaponOrder[6].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[6].GetComponent<WeaponBehavior>().maxAmmo;
        }

        if (PlayerPrefs.GetInt("AK47") == 1)
        {
            Weapons.weaponOrder[5].GetComponent<WeaponBehavior>().haveWeapon = true;
            Weapons.weaponOrder[5].GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Weapons.weaponOrder[5].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[5].GetComponent<WeaponBehavior>().maxAmmo;
        }

        if (PlayerPrefs.GetInt("SniperRifle") == 1)
        {
            Weapons.weaponOrder[7].GetComponent<WeaponBehavior>().haveWeapon = true;
            Weapons.weaponOrder[7].GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Weapons.weaponOrder[7].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[7].GetComponent<WeaponBehavior>().maxAmmo;
        }

        if (PlayerPrefs.GetInt("Grenades") == 1)
        {
            Weapons.GrenadeWeaponBehaviorComponent.haveWeapon = true;            
            Weapons.GrenadeWeaponBehaviorComponent.ammo = Weapons.GrenadeWeaponBehaviorComponent.maxAmmo;
        }

        if (PlayerPrefs.GetInt("UnlockAllGuns") == 1)
        {

            // Unlock-all covers slots 1 to 7; slot 0 is left as it is.
            for (int i = 1; i < 8; i++)
            {
                Weapons.weaponOrder[i].GetComponent<WeaponBehavior>().haveWeapon = true;
                Weapons.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsLeft = 0;
                Weapons.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = Weapons.weaponOrder[i].GetComponent<WeaponBehavior>().maxAmmo;
            }
        }
        // After the grants, the grenade button shows or hides to match grenade ownership.
        GrenadeBtnObj.SetActive(Weapons.GrenadeWeaponBehaviorComponent.haveWeapon);

		CancelInvoke("updateWeaponPurchases");
    }

	/// <summary>
	/// Subscribes before showing the ad so the result reaches videoCallBack. isWatchingVideo keeps
	/// Update from showing the button again until the callback runs.
	/// </summary>
	public void WatchVideo(){
		if (AdsManager.Instance.isReadyUnityAdsRewarded() || AdsManager.Instance.isRewardBaseLoaded())
        {
			isWatchingVideo = true;
			AdsManager.rewardedVideoCallBack += videoCallBack;
			AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 10*counterValue);
            VideoBtn.SetActive(false);
		}
	}

	void videoCallBack(RewardType typeOfReward, RewardedVideoResult resultOfVideo, int valueOfReward){
        // Unsubscribing here balances the single subscription made in WatchVideo, so repeated
        // watches do not stack handlers.
        AdsManager.rewardedVideoCallBack -= videoCallBack;
        isWatchingVideo = false;
        // Only a completed video adds ammo and raises the multiplier; any other result just clears
        // the watching flag.
        if (resultOfVideo == RewardedVideoResult.Completed){
            Weapons.CurrentWeaponBehaviorComponent.ammo += counterValue*5;
			
			// The alert is spawned under this object and made the first sibling, so it draws
			// behind its later siblings.
			var alert = Instantiate(OnScreenAlert,transform);
			alert.transform.SetAsFirstSibling();
			if (alert.GetComponent<OnScreenItem>()){
		        alert.GetComponent<OnScreenItem>().setItem((counterValue*5).ToString() + "Bullet++ ",1.0f);
			}
            counterValue += 1;
            AdsManager.Instance.UpdateAnalytics("Watched_Video_bullets");
 		}
	}
}
