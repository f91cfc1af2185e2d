/*
 * Plays a short animal animation after the mouse has been left alone for a while. Update counts
 * idle seconds. Once the count passes the limit and the player is not sleeping, it turns on the
 * shared shadow and the next of five animals in a fixed rotation, then starts that animal's
 * coroutine. Each coroutine pauses the music and moves its animal through waypoints that Start
 * loads into lists. It swaps sprites and limb poses and fires the falling-down effect once, then
 * hides the animal and shadow, clears isAnimating and resumes the music. Idle time is not counted
 * while isAnimating is true, so a new animation cannot start while one is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animal roots are placed with world positions from the waypoint lists. Limb sprites are posed
/// with local positions and rotations relative to their animal.
/// </summary>
public class IdleAnimalScript : MonoBehaviour
{
    /// <summary>
    /// Shared by all five animals: Update turns it on when an animation starts, and every coroutine
    /// turns it off near its end.
    /// </summary>
    [SerializeField]
	private GameObject shadow;
	
	/// <summary>
	/// Animate is called once in each coroutine, around the point where the animal stops travelling
	/// and begins its in-place gestures.
	/// </summary>
	[SerializeField]
	private MagicEffectFallingDown fallingDownEffect;
	
	/// <summary>
	/// Only butterflyBody's sprite changes, alternating butterfly_1 and butterfly_0 to flap; the
	/// root is what moves.
	/// </summary>
	[SerializeField]
	private Transform butterfly;
	[SerializeField]
	private tk2dSprite butterflyBody;
	
	/// <summary>
	/// Penguin limbs switch between a rest pose (identity rotation, list entries 0 and 1) and a
	/// stepping pose (mirrored angles, entries 2 and 3). The head is only rotated.
	/// </summary>
	[SerializeField]
	private Transform penguin;
	[SerializeField]
	private tk2dSprite penguinHead;
	[SerializeField]
	private tk2dSprite penguinLeg0;
	[SerializeField]
	private tk2dSprite penguinLeg1;
	[SerializeField]
	private tk2dSprite penguinWing0;
	[SerializeField]
	private tk2dSprite penguinWing1;
	
	/// <summary>
	/// Each parrot wing pose pairs a sprite name with a local position, so both are always changed
	/// together.
	/// </summary>
	[SerializeField]
	private Transform parrot;
	[SerializeField]
	private tk2dSprite parrotWing0;
	[SerializeField]
	private tk2dSprite parrotWing1;
	
	/// <summary>
	/// beeWings only swaps sprites; beeHand is rotated and moved between two local positions.
	/// </summary>
	[SerializeField]
	private Transform bee;
    [SerializeField]
    private tk2dSprite beeWings;
    [SerializeField]
	private tk2dSprite beeHand;
	
	/// <summary>
	/// Legs 0 to 2 sit at positive local x and legs 3 to 5 at negative x. In the stepping pose the
	/// two groups tilt by 20 and 340 degrees, which is plus and minus 20.
	/// </summary>
	[SerializeField]
	private Transform crab;
	[SerializeField]
	private tk2dSprite crabLeg0;
	[SerializeField]
	private tk2dSprite crabLeg1;
	[SerializeField]
	private tk2dSprite crabLeg2;
	[SerializeField]
	private tk2dSprite crabLeg3;
	[SerializeField]
	private tk2dSprite crabLeg4;
	[SerializeField]
	private tk2dSprite crabLeg5;
	[SerializeField]
	private tk2dSprite crabClaws;
	
	/// <summary>
	/// Next animal to show: 0 butterfly, 1 penguin, 2 parrot, 3 bee, 4 crab. It starts at 0 and
	/// wraps after 4.
	/// </summary>
	private int animationToPlay;
	/// <summary>
	/// True from the moment an animation starts until the last step of its coroutine.
	/// </summary>
	private bool isAnimating;
	/// <summary>
	/// Seconds since the last press, summed from Time.deltaTime, so it follows scaled game time.
	/// Reset on each press and each time an animation starts.
	/// </summary>
	private float inActiveTime;
	/// <summary>
	/// Set on left-button down and cleared on release. While it is set, the idle logic in Update is
	/// skipped, so time is neither counted nor acted on.
	/// </summary>
	private bool isMouseOnHold;
	
    /// <summary>
    /// The coroutines read these lists through a running index. Each list therefore needs at least
    /// as many entries as its coroutine steps through, and adding or removing waypoints means
    /// changing the loop counts as well.
    /// </summary>
    private List<Vector3> butterflyPositions = new List<Vector3>();
    private List<Vector3> penguinPositions = new List<Vector3>();
    /// <summary>
    /// Local positions in pairs, one per limb: entries 0 and 1 are the rest pose, 2 and 3 the
    /// stepping pose.
    /// </summary>
    private List<Vector3> penguinWingsPositions = new List<Vector3>();
    private List<Vector3> penguinLegsPositions = new List<Vector3>();
    private List<Vector3> parrotPositions = new List<Vector3>();
    private List<Vector3> parrotWingsPositions = new List<Vector3>();
    private List<Vector3> beePositions = new List<Vector3>();
    private List<Vector3> beeHandPositions = new List<Vector3>();
    private List<Vector3> crabPositions = new List<Vector3>();
    private List<Vector3> crabLegsPositions = new List<Vector3>();
	
    /// <summary>
    /// In seconds. The test in Update is strictly greater, so an animation needs just over 30 idle
    /// seconds.
    /// </summary>
    private float maxInActiveTime=30;
	
    private void Start()
    {
        // Eight entries: the coroutine hops through 0 to 3, holds at 3 (the origin) while
        // flapping, then goes through 4 to 7 on the way out.
        butterflyPositions.Add(new Vector3(0.7942075f, -1.575395f, 0.0f ));
        butterflyPositions.Add(new Vector3(0.5858908f, -1.184801f, 0.0f ));
		butterflyPositions.Add(new Vector3(0.1692572f, -0.3385143f, 0.0f ));
		butterflyPositions.Add(new Vector3(0.0f, 0.0f, 0.0f ));
		butterflyPositions.Add(new Vector3(-0.4817324f, 0.5207917f, 0.0f ));
		butterflyPositions.Add(new Vector3(-0.7030689f, 0.989504f, 0.0f ));
		butterflyPositions.Add(new Vector3(-0.9634648f, 1.471236f, 0.0f ));
		butterflyPositions.Add(new Vector3(-0.9634648f, 2.068048f, 0.0f ));

		// Every entry has x 0, so the penguin moves only along y. The walk in visits 1 to 5, and
		// the walk out goes back through 4, 3, 2, 1 and ends at 0.
		penguinPositions.Add(new Vector3(0.0f, -2.092537f, 0.0f ));
		penguinPositions.Add(new Vector3(0.0f, -1.627283f, 0.0f ));
		penguinPositions.Add(new Vector3(0.0f, -1.056895f, 0.0f ));
		penguinPositions.Add(new Vector3(0.0f, -0.5200586f, 0.0f ));
		penguinPositions.Add(new Vector3(0.0f, -0.03355071f, 0.0f ));
		penguinPositions.Add(new Vector3(0.0f, -0.1003675f, 0.0f ));
		
		// Order per pose is wing0 then wing1.
		penguinWingsPositions.Add(new Vector3(0.3456859f, 0.1502353f, 0.0f ));
		penguinWingsPositions.Add(new Vector3(-0.3359612f, 0.1683999f, 0.0f ));
		penguinWingsPositions.Add(new Vector3(0.34752f, 0.1991121f, 0.0f ));
		penguinWingsPositions.Add(new Vector3(-0.3099028f, 0.1946632f, 0.0f ));
		
		// Same layout as the wings, for leg0 then leg1.
		penguinLegsPositions.Add(new Vector3(0.203593f, -0.4275574f, 0.0f ));
		penguinLegsPositions.Add(new Vector3(-0.1914643f, -0.4386303f, 0.0f ));
		penguinLegsPositions.Add(new Vector3(0.2829294f, -0.3958229f, 0.0f ));
		penguinLegsPositions.Add(new Vector3(-0.2469996f, -0.422763f, 0.0f ));
		
		// The parrot visits all eight entries in order, with its in-place flapping between 3 and
		// 4.
		parrotPositions.Add(new Vector3(-2.234792f, -0.3552287f, 0.0f ));
		parrotPositions.Add(new Vector3(-1.209069f, -0.05540207f, 0.0f ));
		parrotPositions.Add(new Vector3(-0.9565836f, -0.1264136f, 0.0f ));
		parrotPositions.Add(new Vector3(-0.1754561f, -0.2605466f, 0.0f ));
		parrotPositions.Add(new Vector3(0.2900643f, -0.1106331f, 0.0f ));
		parrotPositions.Add(new Vector3(0.834487f, -0.03962146f, 0.0f ));
		parrotPositions.Add(new Vector3(1.733968f, -0.2210957f, 0.0f ));
		parrotPositions.Add(new Vector3(-2.477545f, -0.3552287f, 0.0f ));
		
		// Entries 0 and 1 go with sprites parrot_wing_0 and parrot_wing_2. Entries 2 and 3 go with
		// parrot_wing_3 and parrot_wing_1.
		parrotWingsPositions.Add(new Vector3(0.6795125f, 0.2747267f, 0.0f ));
		parrotWingsPositions.Add(new Vector3(-0.1873255f, 0.4358509f, 0.0f ));
		parrotWingsPositions.Add(new Vector3(0.4852364f, 0.215992f, 0.0f ));
		parrotWingsPositions.Add(new Vector3(-0.0801864f, 0.1324997f, 0.0f ));
		
		// Nine entries: 0 to 3 on arrival, a hover at 3, then 4 to 8 on departure.
		beePositions.Add(new Vector3(-3.546862f, -1.679533f, 0.0f ));
		beePositions.Add(new Vector3(-2.916229f, -1.154006f, 0.0f ));
		beePositions.Add(new Vector3(-2.33815f, -0.607458f, 0.0f ));
		beePositions.Add(new Vector3(-2.033344f, -0.3552051f, 0.0f ));
		beePositions.Add(new Vector3(-1.719197f, -0.05555747f, 0.0f ));
		beePositions.Add(new Vector3(-1.535542f, 0.2150919f, 0.0f ));
		beePositions.Add(new Vector3(-1.303557f, 0.4954073f, 0.0f ));
		beePositions.Add(new Vector3(-1.076405f, 0.8240531f, 0.0f ));
		beePositions.Add(new Vector3(-0.1482934f, 1.823558f, 0.0f ));
		
		// Entry 0 is used with a 30 degree hand rotation, entry 1 with no rotation.
		beeHandPositions.Add(new Vector3(2.468426f, 0.316306f, 0.0f ));
		beeHandPositions.Add(new Vector3(2.454005f, 0.2337677f, 0.0f ));

		// All twelve entries share one y and x rises steadily, so the crab walks left to right,
		// one entry per step.
		crabPositions.Add(new Vector3(-2.024748f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(-1.68667f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(-1.537915f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(-1.159267f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(-0.7265263f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(-0.3343554f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(0.1119084f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(0.5040795f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(0.7610191f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(1.504792f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(2.14038f, -0.1008495f, 0.0f ));
		crabPositions.Add(new Vector3(3.668496f, -0.1008495f, 0.0f ));
		
		// Entries 0 to 5 are legs 0 to 5 in the stepping pose; entries 6 to 11 are the same legs
		// at rest.
		crabLegsPositions.Add(new Vector3(0.4986407f, -0.3035022f, 0.0f ));
		crabLegsPositions.Add(new Vector3(0.575364f, -0.1565873f, 0.0f ));
		crabLegsPositions.Add(new Vector3(0.5547008f, -0.05488786f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.4594832f, -0.3035457f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.5722656f, -0.1772111f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.5608122f, -0.06525113f, 0.0f ));
		crabLegsPositions.Add(new Vector3(0.4755157f, -0.3190883f, 0.0f ));
		crabLegsPositions.Add(new Vector3(0.5584015f, -0.1829735f, 0.0f ));
		crabLegsPositions.Add(new Vector3(0.5151216f, -0.070908f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.4331287f, -0.3193206f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.5534326f, -0.20059f, 0.0f ));
		crabLegsPositions.Add(new Vector3(-0.5361345f, -0.09837124f, 0.0f ));
    }
	private void Update()
    {
		// A press resets the counter even during an animation, but it does not stop a running
		// coroutine.
		if(Input.GetMouseButtonDown(0))
		{
			inActiveTime = 0;
			isMouseOnHold = true;
		}
		if(Input.GetMouseButtonUp(0))
		{
			isMouseOnHold = false;
		}	
		
		if(!isMouseOnHold)
		{
			// While the player sleeps, the limit can be passed without triggering, and the else
			// branch keeps adding time. The animation then starts on the first frame after waking,
			// unless a press has reset the counter.
			if(inActiveTime>maxInActiveTime && !Player.Instance.isSleeping)
			{
				// Together with isAnimating blocking accumulation, this holds the counter at 0 for
				// the whole animation. The next one therefore needs another full idle period after
				// this one ends.
				inActiveTime = 0;
				isAnimating = true;
				shadow.SetActive(true);
				// Each case enables the animal's root before its coroutine runs; that coroutine
				// disables it again at the end.
				switch(animationToPlay)
				{
					case 0: butterfly.gameObject.SetActive(true); StartCoroutine(ButterflyAnimation()); break;
					case 1: penguin.gameObject.SetActive(true); StartCoroutine(PenguinAnimation()); break;
					case 2: parrot.gameObject.SetActive(true); StartCoroutine(ParrotAnimation()); break;
					case 3: bee.gameObject.SetActive(true); StartCoroutine(BeeAnimation()); break;
					case 4: crab.gameObject.SetActive(true); StartCoroutine(CrabAnimation()); break;
				}
				// Cycles through all five animals in turn. For example, 4 becomes 5 and is wrapped
				// to 0 on the same frame.
				animationToPlay++;
				if(animationToPlay>4)
				{
					animationToPlay = 0;
				}
			}			
			else if(!isAnimating)
			{
				inActiveTime+=Time.deltaTime;
			}
		}													
    }
	
	private IEnumerator MoveObject(Transform objectToMove, Vector3 startPos, Vector3 endPos, float time) {
       float t = 0.0f;
       while (t < 1.0) {
           yield return null;
           t += Time.deltaTime / time;
           objectToMove.position = Vector3.Lerp(startPos, endPos, t);
       }
	   objectToMove.position = endPos;
    }
	
	/// <summary>
	/// Timeline: wait 0.8 s, four hops 0.07 s apart, three flaps of 0.8 s, a 0.06 s pause, three
	/// hops out, then a jump to entry 7. That is 0.8 + 0.28 + 2.4 + 0.06 + 0.21 = 3.75 s in all.
	/// </summary>
	private IEnumerator ButterflyAnimation()
	{
		AudioController.PauseMusic(0f);
        AudioController.Play("Butterfly");
		// Running index into butterflyPositions; it reaches 7 by the final placement.
		int positionOffset = 0;
		yield return new WaitForSeconds(0.8f);
		for(int i=0; i<4; i++)
		{
			butterfly.position = butterflyPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.07f);
		}
		fallingDownEffect.Animate();
		for(int i=0; i<3; i++)
		{
			// Each flap shows butterfly_1 for 0.4 s and then butterfly_0, so the sprite ends on
			// butterfly_0.
			butterflyBody.SetSprite("butterfly_1");
			yield return new WaitForSeconds(0.4f);
			butterflyBody.SetSprite("butterfly_0");
			yield return new WaitForSeconds(0.4f);
		}
		yield return new WaitForSeconds(0.035f);
		yield return new WaitForSeconds(0.025f);
		for(int i=0; i<3; i++)
		{
			butterfly.position = butterflyPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.07f);
		}	
		butterfly.position = butterflyPositions[positionOffset];	
		
		shadow.SetActive(false);
		butterfly.gameObject.SetActive(false);
		isAnimating = false;
        // Music resumes only here, so it stays paused for the whole sequence.
        AudioController.UnpauseMusic(0f);
	}
	
	private IEnumerator PenguinAnimation()
	{
        AudioController.PauseMusic(0f);
		// Starts at 1, so entry 0 is reached only at the end of the walk out.
		int positionOffset = 1;
		yield return new WaitForSeconds(0.5f);
		for(int i=0; i<4; i++)
		{
			penguin.position = penguinPositions[positionOffset];
			positionOffset++;
			// The sound plays on the step that places entry 4.
			if(i==3)
			{
				AudioController.Play("Penguin");
			}
			yield return new WaitForSeconds(0.3f);
		}
		// Places entry 5, then steps the index back to 4 so the walk out runs in reverse.
		penguin.position = penguinPositions[positionOffset];
		positionOffset--;
		// The walk-out loop leaves the limbs in the stepping pose, so every run after the first
		// walks in with that pose. This resets them to rest for the pause.
		penguinLeg0.transform.localRotation = Quaternion.identity;
		penguinLeg0.transform.localPosition = penguinLegsPositions[0];
		penguinLeg1.transform.localRotation = Quaternion.identity;
		penguinLeg1.transform.localPosition = penguinLegsPositions[1];
		penguinWing0.transform.localRotation = Quaternion.identity;
		penguinWing0.transform.localPosition = penguinWingsPositions[0];
		penguinWing1.transform.localRotation = Quaternion.identity;
		penguinWing1.transform.localPosition = penguinWingsPositions[1];
		yield return new WaitForSeconds(0.5f);
		fallingDownEffect.Animate();
		
		// Two nods: the head tilts 8 degrees for 0.4 s, then is level for 0.3 s.
		for(int i=0; i<2; i++)
		{
			penguinHead.transform.localRotation = Quaternion.Euler(0,0,8);
			yield return new WaitForSeconds(0.4f);
			penguinHead.transform.localRotation = Quaternion.identity;
			yield return new WaitForSeconds(0.3f);
		}
		
		for(int i=0; i<4; i++)
		{			
			// The stepping pose is set only on the first walk-out step and is kept through the
			// walk, and after hiding.
			if(i==0)
			{
				penguinLeg0.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
				penguinLeg0.transform.localPosition = penguinLegsPositions[2];
				
				penguinLeg1.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
				penguinLeg1.transform.localPosition = penguinLegsPositions[3];
				
				penguinWing0.transform.localRotation = Quaternion.Euler(new Vector3(0,0,12));
				penguinWing0.transform.localPosition = penguinWingsPositions[2];
				
				penguinWing1.transform.localRotation = Quaternion.Euler(new Vector3(0,0,348));
				penguinWing1.transform.localPosition = penguinWingsPositions[3];
			}
			penguin.position = penguinPositions[positionOffset];
			positionOffset--;
			yield return new WaitForSeconds(0.3f);
		}		
		// The index is 0 here.
		penguin.position = penguinPositions[positionOffset];	
		
		shadow.SetActive(false);
		penguin.gameObject.SetActive(false);
		isAnimating = false;
        AudioController.UnpauseMusic(0f);
    }
	
	private IEnumerator ParrotAnimation()
	{
        AudioController.PauseMusic(0f);
        AudioController.Play("Parrot");
        int positionOffset = 0;
		yield return new WaitForSeconds(0.5f);
		
		// Entry 0 is shown with whatever wing pose the previous run left, which after the first
		// run is the parrot_wing_3/parrot_wing_1 pose.
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		parrotWing0.SetSprite("parrot_wing_0");
		parrotWing0.transform.localPosition = parrotWingsPositions[0];
		parrotWing1.SetSprite("parrot_wing_2");
		parrotWing1.transform.localPosition = parrotWingsPositions[1];
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		fallingDownEffect.Animate();
		parrotWing0.SetSprite("parrot_wing_3");
		parrotWing0.transform.localPosition = parrotWingsPositions[2];
		parrotWing1.SetSprite("parrot_wing_1");
		parrotWing1.transform.localPosition = parrotWingsPositions[3];
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		// Three in-place flaps, 0.4 s in one pose and 0.3 s in the other, 2.1 s in all.
		for(int i=0; i<3; i++)
		{
			parrotWing0.SetSprite("parrot_wing_0");
			parrotWing0.transform.localPosition = parrotWingsPositions[0];
			parrotWing1.SetSprite("parrot_wing_2");
			parrotWing1.transform.localPosition = parrotWingsPositions[1];
			yield return new WaitForSeconds(0.4f);
			parrotWing0.SetSprite("parrot_wing_3");
			parrotWing0.transform.localPosition = parrotWingsPositions[2];
			parrotWing1.SetSprite("parrot_wing_1");
			parrotWing1.transform.localPosition = parrotWingsPositions[3];
			yield return new WaitForSeconds(0.3f);		
		}
		
		parrotWing0.SetSprite("parrot_wing_0");
		parrotWing0.transform.localPosition = parrotWingsPositions[0];
		parrotWing1.SetSprite("parrot_wing_2");
		parrotWing1.transform.localPosition = parrotWingsPositions[1];
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		parrotWing0.SetSprite("parrot_wing_3");
		parrotWing0.transform.localPosition = parrotWingsPositions[2];
		parrotWing1.SetSprite("parrot_wing_1");
		parrotWing1.transform.localPosition = parrotWingsPositions[3];
		parrot.position = parrotPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);
		// The index is 7 here, the last entry.
		parrot.position = parrotPositions[positionOffset];
		
		shadow.SetActive(false);
		parrot.gameObject.SetActive(false);
		isAnimating = false;
        AudioController.UnpauseMusic(0f);
    }
	
	private IEnumerator BeeAnimation()
	{
        AudioController.PauseMusic(0f);
        AudioController.Play("Bee");
        int positionOffset = 0;
		// Hops through entries 0 to 3 at 0.1 s each, then hovers.
		yield return new WaitForSeconds(0.5f);
		for(int i=0; i<4; i++)
		{
			bee.position = beePositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.1f);
		}
		fallingDownEffect.Animate();
		beeWings.SetSprite("bee_wing_1");
		yield return new WaitForSeconds(0.3f);
		beeWings.SetSprite("bee_wing_0");
		yield return new WaitForSeconds(0.3f);		
		// Each cycle holds wings bee_wing_1 with the hand raised for 0.3 s, lowers the hand for
		// 0.15 s, then shows bee_wing_0 for 0.15 s: 0.6 s per cycle, 1.8 s for three.
		for(int i=0; i<3; i++)
		{
			beeWings.SetSprite("bee_wing_1");
			beeHand.transform.localRotation = Quaternion.Euler(0,0,30);
			beeHand.transform.localPosition = beeHandPositions[0];
			yield return new WaitForSeconds(0.15f);
			yield return new WaitForSeconds(0.15f);			
			beeHand.transform.localRotation = Quaternion.identity;
			beeHand.transform.localPosition = beeHandPositions[1];
			yield return new WaitForSeconds(0.15f);
			beeWings.SetSprite("bee_wing_0");
			yield return new WaitForSeconds(0.15f);
		}
		beeWings.SetSprite("bee_wing_1");
		beeHand.transform.localRotation = Quaternion.Euler(0,0,30);
		beeHand.transform.localPosition = beeHandPositions[0];
		yield return new WaitForSeconds(0.15f);
		// Continues from index 4 through 8. The last step is also the final placement; no separate
		// placement follows the loop.
		for(int i=0; i<5; i++)
		{
			bee.position = beePositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.1f);
		}
		shadow.SetActive(false);
		bee.gameObject.SetActive(false);
		isAnimating = false;
        AudioController.UnpauseMusic(0f);
    }
	
	private IEnumerator CrabAnimation()
	{
        AudioController.PauseMusic(0f);
        // No sound at the start; the Crab sound plays partway through the walk in.
        int positionOffset = 0;
		yield return new WaitForSeconds(0.5f);
		
		crab.position = crabPositions[positionOffset];
		positionOffset++;
		yield return new WaitForSeconds(0.3f);		
		// Each cycle takes two steps, 0.3 s each: the stepping pose, then the rest pose. The three
		// cycles cover entries 1 to 6.
		for(int i=0; i<3; i++)
		{
			crabLeg0.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg0.transform.localPosition = crabLegsPositions[0];
			crabLeg1.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg1.transform.localPosition = crabLegsPositions[1];
			crabLeg2.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg2.transform.localPosition = crabLegsPositions[2];
			crabLeg3.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg3.transform.localPosition = crabLegsPositions[3];
			crabLeg4.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg4.transform.localPosition = crabLegsPositions[4];
			crabLeg5.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg5.transform.localPosition = crabLegsPositions[5];			
			crab.position = crabPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.3f);
			
			// Reached after the first step of the second cycle, when the crab stands at entry 3.
			if(i==1)
			{
				AudioController.Play("Crab");
			}

			crabLeg0.transform.localRotation = Quaternion.identity;
			crabLeg0.transform.localPosition = crabLegsPositions[6];
			crabLeg1.transform.localRotation = Quaternion.identity;
			crabLeg1.transform.localPosition = crabLegsPositions[7];
			crabLeg2.transform.localRotation = Quaternion.identity;
			crabLeg2.transform.localPosition = crabLegsPositions[8];
			crabLeg3.transform.localRotation = Quaternion.identity;
			crabLeg3.transform.localPosition = crabLegsPositions[9];
			crabLeg4.transform.localRotation = Quaternion.identity;
			crabLeg4.transform.localPosition = crabLegsPositions[10];
			crabLeg5.transform.localRotation = Quaternion.identity;
			crabLeg5.transform.localPosition = crabLegsPositions[11];
			crab.position = crabPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.3f);
		}
		
		// Fires once the crab has reached entry 6.
		fallingDownEffect.Animate();
		// Claws show crab_claws_1 for 0.4 s and crab_claws_0 for 0.4 s, three times, 2.4 s in all.
		for(int i=0; i<3; i++)
		{
			crabClaws.SetSprite("crab_claws_1");
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForSeconds(0.2f);
			crabClaws.SetSprite("crab_claws_0");
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForSeconds(0.2f);
		}
		
		// Two more cycles carry the crab through entries 7 to 10, with the legs ending at rest.
		for(int i=0; i<2; i++)
		{			
			crabLeg0.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg0.transform.localPosition = crabLegsPositions[0];
			crabLeg1.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg1.transform.localPosition = crabLegsPositions[1];
			crabLeg2.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
			crabLeg2.transform.localPosition = crabLegsPositions[2];
			crabLeg3.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg3.transform.localPosition = crabLegsPositions[3];
			crabLeg4.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg4.transform.localPosition = crabLegsPositions[4];
			crabLeg5.transform.localRotation = Quaternion.Euler(new Vector3(0,0,340));
			crabLeg5.transform.localPosition = crabLegsPositions[5];			
			crab.position = crabPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.3f);
			
			crabLeg0.transform.localRotation = Quaternion.identity;
			crabLeg0.transform.localPosition = crabLegsPositions[6];
			crabLeg1.transform.localRotation = Quaternion.identity;
			crabLeg1.transform.localPosition = crabLegsPositions[7];
			crabLeg2.transform.localRotation = Quaternion.identity;
			crabLeg2.transform.localPosition = crabLegsPositions[8];
			crabLeg3.transform.localRotation = Quaternion.identity;
			crabLeg3.transform.localPosition = crabLegsPositions[9];
			crabLeg4.transform.localRotation = Quaternion.identity;
			crabLeg4.transform.localPosition = crabLegsPositions[10];
			crabLeg5.transform.localRotation = Quaternion.identity;
			crabLeg5.transform.localPosition = crabLegsPositions[11];
			crab.position = crabPositions[positionOffset];
			positionOffset++;
			yield return new WaitForSeconds(0.3f);
		}		
		// Entry 11, the largest x.
		crab.position = crabPositions[positionOffset];	
		
		shadow.SetActive(false);
		crab.gameObject.SetActive(false);
		isAnimating = false;
        AudioController.UnpauseMusic(0f);
    }
}
