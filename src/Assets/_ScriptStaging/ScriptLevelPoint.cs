/*
 * One selectable level marker on the world map. It wires its button's clicks and hovers to the
 * levels controller, pulses the glow beams while its special object is active, and spawns
 * fireworks at its star positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;
using Kartridge.Achievements;

public class ScriptLevelPoint : MonoBehaviour {
	
	public Text textLevelNumber;
	public bool canBeSelected;
	public int levelNumber;
	public float glowNoise;
	
	public Image imageWarrior;
	public Image imageSign;
	public Image imagePrize;
	public Image imageGlow2;
	public Image imageGamepadThis;
	public Image imageGamepadOther;
	public Image imageGlowBeamOutside;
	public Image imageGlowBeamInside;
	public Image imageGlowBig;
	public Image imageExitArrow;
	public Button button;
	public RectTransform rectTransform;
	public GameObject object_special;
	public GameObject object_skulls;
	public CanvasGroup canvasGroup;
	public Animator animatorFlag;
	public Animator animatorWarrior;
	public Animator animatorLevel;
	public Animator animatorTheme;
	public Animator animatorPrize;
	public Localize locText;
	public Vector2 originalPosition;
	public EnumTheme theme;
	
	public Image[] allImages;
	public Transform[] star;

	
	void Awake () {
		
		// The button needs an EventTrigger component; GetComponent returns null without one and
		// adding the hover entry then fails.
		button.onClick.AddListener(() => {ButtonClicked();});
		EventTrigger eventTrigger = button.GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerEnter;
		entry.callback.AddListener((data) => { OnButtonEnter(); });
		eventTrigger.triggers.Add(entry);
		
	}
	
	void Update () {
		if (object_special.activeSelf){
			// The noise input grows by the total elapsed time on every frame, so the beam alpha
			// wanders along the Perlin curve instead of following a fixed cycle.
			glowNoise += Time.time;
			// Both beams keep their RGB and share one noise alpha between 0 and 1, so they pulse
			// together.
			imageGlowBeamOutside.color = new Color(imageGlowBeamOutside.color.r, imageGlowBeamOutside.color.g, imageGlowBeamOutside.color.b, Mathf.PerlinNoise(glowNoise, 0.0f));
			imageGlowBeamInside.color = new Color(imageGlowBeamInside.color.r, imageGlowBeamInside.color.g, imageGlowBeamInside.color.b, Mathf.PerlinNoise(glowNoise, 0.0f));
		}
	}
		
	void ButtonClicked () {
		ScriptLevelsMain.SLM.ButtonClicked(this); 
	}

	public void OnButtonEnter () {
		ScriptLevelsMain.SLM.OnButtonEnter(this);
	}
	
	/// <summary>
	/// Index i picks a star transform and must be within the star array.
	/// </summary>
	public void Firework(int i){
		AudioManager.audioManager.Play("firework",1,false,false,-1, 0);
		GameObject go = GameObject.Instantiate(ScriptLevelsMain.SLM.prefabFirework) as GameObject;
		// The firework is parented under the map's front layer first, and only then moved to the
		// star's world position, so it ends up exactly on the star.
		go.transform.SetParent(ScriptLevelsMain.SLM.rectMapFront,false);
		go.transform.position = star[i].position;
	}

}
