/*
 * Builds and animates a grid path for a claw. build turns the level points into single cells,
 * pins, bombs, obstacles and a hidden cable made of atlas-mapped pieces, then places the claw on
 * the first cell. Each animateClaw call walks the claw cell by cell with HOTween tweens until it
 * reaches the next level point. Every movement tween reveals one cable piece through showSegment,
 * and arrival starts explodePin, which flies the pin to the emitter and ends in showEmiter and the
 * main script's animationEnded. returnClaw undoes one animateClaw using the step counts, positions
 * and segment counters recorded for each move. init must run before build, and build must run
 * before any animation.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PathManager {
	
	/// <summary>
	/// Atlas cells per side. setupMesh divides UVs by this, so each cell spans 1/8 = 0.125 of the
	/// texture.
	/// </summary>
	private float Tiles = 8.0F;
	/// <summary>
	/// Cell span (width, height) that setSegment uses for every cable piece; obstacle pieces pass
	/// their own 2 by 1 span instead.
	/// </summary>
	private int duzina = 1;
	private int visina = 1;

	
	private int bombsCount;
	private GameObject hole;
	GameObject bomb;
	GameObject bonus;
	/// <summary>
	/// Holds up to five bombs, and build stores one entry per bomb it is given.
	/// </summary>
	Transform[] bombsArray = new Transform[5];
	
	
	/// <summary>
	/// Cable pieces in path order. segCounter is how many build filled, and sCounter is how many
	/// are currently revealed.
	/// </summary>
	public Segment[] segments = new Segment[200];
	public int segCounter = 0;

	/// <summary>
	/// Path expanded to single-cell steps, where row i holds the x and y of the i-th cell and row 0
	/// is the first level point. advancedCounter starts at 1 because row 0 is written separately,
	/// and it ends as the number of cells.
	/// </summary>
	private int[,] advancedArray = new int[100,2];
	private int advancedCounter = 1;
	private int pointsLength;
	
	/// <summary>
	/// Level points passed to build, of which pointsLength rows are used. Interior points become
	/// pins, and the last point ends the level.
	/// </summary>
	int[,] pArray = new int[15,2];
	/// <summary>
	/// Pins for the interior points in order. pincounter indexes the next pin to fly, and pincount
	/// is how many exist.
	/// </summary>
	Transform[] pins_array = new Transform[15];
	Transform[] obstacle_array = new Transform[15];
	
	private int pincounter = 0;
	private int pincount = 0;
	
	private int obstacleCounter = 0;
	
	private int animationsCounter = 0;
	
	private int prize_location;
	
	//Kvadrat je 128x128 px slot velicina segmenta unutar Texture2D
	private float kvadrat = 3.6f;
	//Trecina je 1/3 Kvadrata
	private float trecina = 1.2f;
	/// <summary>
	/// Offsets that line curve pieces up with straight ones: popravak is a tenth of kvadrat and
	/// debljina a fifth.
	/// </summary>
	private float popravak = 0.36f;
	private float debljina = 0.72f;
	
	/// <summary>
	/// Index into advancedArray of the next cell the claw moves to. Cell 0 is the start, so it
	/// begins at 1.
	/// </summary>
	private int currentAnimationPoint = 1;
	
	//pozicije na kojima se nalaze bonusi, za prikazivanje sljedeceg bonusa
	private int[] bonusPositions = new int[10];
	/// <summary>
	/// bonusPositionsCounter fills bonusPositions in build, and bonusPositionsCount tracks the next
	/// bonus to spawn during animation.
	/// </summary>
	private int bonusPositionsCounter = 0;
	private int bonusPositionsCount = 0;

	private float xposition;
	private float yposition;
	
	private float levelXposition = 0.5F;
	private float levelYposition = 3.4F;
	
	/// <summary>
	/// Index of the latest entry in dir. One entry is added per cell moved, and returnClaw
	/// subtracts the steps of an undone move.
	/// </summary>
	private int directionCounter = 0;
	
	private float xPiecePosition;
	private float yPiecePosition;
	
	//smjer kretanja u odredenom trenutku
	private string[] dir = new string[20];
	private string oldDir = "down";
	private string newDir = "down";
	
	private Vector3 emitPos;
	private Vector3 emitPos2;

	public GameObject cableHolder;
	public GameObject claw;

	public GameObject obstacleHolder;
	public GameObject emiter;
	public GameObject emiter2;
	public GameObject pinHolder;
	private GameObject prize;
	
	private Vector3 pinpos;
	
	/// <summary>
	/// Undo data indexed by lastPositionCounter. Positions are prefilled with the start (in
	/// setClawStart) and the pin positions (in build); rotations are saved at the start of each
	/// animateClaw.
	/// </summary>
	private Vector3[] lastClawPosition = new Vector3[15];
	private Quaternion[] lastClawRotation = new Quaternion[15];
	private int lastPositionCounter = 0;
	
	/// <summary>
	/// Number of cells each animateClaw call walked, stacked so returnClaw can rewind
	/// currentAnimationPoint and directionCounter by the same amount.
	/// </summary>
	int[] animationStepsArray = new int[50];
	int[] lastSegment = new int[20];
	int animationStepsArrayCounter = 0;
	int animationStepsCounter = 0; //broj koraka u svakom animationu
	
	/// <summary>
	/// Set by explodePin from the pin's height; decides whether showEmiter awards points.
	/// </summary>
	bool countPoints = true;
	
	/// <summary>
	/// Index of the pin that last flew out, or -1 before any has; returnClaw does nothing while it
	/// is -1.
	/// </summary>
	int lastPinActivated = -1;
	int lastAnimationPoint = 0;
	
	public int tweener;
	
	public MainGameLogicScript mainScript;
	
	string bonusId;
	Transform currentBonus;
	
	public PathManager(){
		
	}
	
	
	/// <summary>
	/// Copies scene references from the main script and starts HOTween. Each emitter is switched on
	/// only long enough to read its position, which later serves as the target for flying pins and
	/// bonuses.
	/// </summary>
	public void init(MainGameLogicScript main){
		HOTween.Init(true, true, true);
		this.dir[directionCounter] = "down";
		this.bomb = main.bomb;
		this.bonus = main.bonus;
		this.mainScript = main;
		this.pinHolder = this.mainScript.pins;
		this.emiter = this.mainScript.emiter;
		this.emiter2 = this.mainScript.emiter2;
		this.cableHolder = this.mainScript.pathContainer;
		this.claw = this.mainScript.claw;
		this.obstacleHolder = this.mainScript.obstacleHolder;
		this.hole = this.mainScript.hole;
		this.prize = this.mainScript.prize;
		this.emiter2.SetActive(true);
		this.emitPos2 = this.emiter2.transform.position;
		this.emiter2.SetActive(false);
		this.emiter.SetActive(true);
		this.emitPos = this.emiter.transform.position;
		this.emiter.SetActive(false);
		this.claw.gameObject.SetActive(false);
	}

	/// <summary>
	/// Tween callback that hands control back to the main script once a pin's shrink finishes.
	/// </summary>
	void next(){
		this.mainScript.animationEnded();
	}

	/// <summary>
	/// Makes the pin at pincounter fully opaque, undoing the zero alpha that build gives pins lying
	/// under a bomb.
	/// </summary>
	public void showPin(){
		Transform pin = this.pins_array[this.pincounter];
		Color temp = pin.gameObject.GetComponent<Renderer>().material.color;
		temp.a = 1F;
		pin.gameObject.GetComponent<Renderer>().material.color = temp;
	}

	void showEmiter(){
		// Runs when a pin reaches the emitter. explodePin has already advanced pincounter, so the
		// pin just flown is at pincounter-1.
		Transform pin = this.pins_array[this.pincounter-1];
		// The emitter is switched off, and switched back on only when points are awarded.
		this.emiter.SetActive(false);
		if(countPoints == true){
			this.mainScript.addPoints(true);
			this.emiter.SetActive(true);
		}
		
		pin.transform.Translate(0F, 0F, 10F);
		// The relative scale tween subtracts 1.5 times the pin's own visina and duzina from its
		// scale, and its completion calls next.
		float visinapinc = pin.transform.GetComponent<PinBehavior>().visina*1.5F;
		float sirinapinc = pin.transform.GetComponent<PinBehavior>().duzina*1.5F;
		HOTween.To(pin.transform, 0.5F, 
						new TweenParms().Ease(EaseType.EaseInOutElastic).Prop("localScale", new Vector3(-sirinapinc, -visinapinc, 0.0F), true).OnComplete(next));
	}
	
	void explodePin(){
		// currentAnimationPoint equals advancedCounter once the claw has walked the last cell. At
		// that point the claw opens and the frame swapping in halfClawAnimation and
		// completeClawAnimation stops.
		if(currentAnimationPoint == advancedCounter){
			this.mainScript.openClaw();
			this.clawAnimated = true;
		}
		// Each bomb is told the cell the claw last walked.
		for(int i = 0; i<bombsCount;i++){
			bombsArray[i].GetComponent<BombBehaviour>().setNextClawPosition(advancedArray[currentAnimationPoint-1, 0], advancedArray[currentAnimationPoint-1, 1]);
		}
		if(this.pincounter < this.pincount){
			Transform pin = this.pins_array[this.pincounter];
			this.pinpos = pin.transform.localPosition;
			
			// Offset from the pin's local position to the saved emitter position, applied as a
			// relative tween. For example, a pin at (2, 5) with the emitter at (10, 20) moves by
			// (8, 15).
			Vector3 temp = new Vector3((emitPos.x-pinpos.x), (-pinpos.y +emitPos.y), 0);

			// Pins below 14 in local y play the correct sound and score; higher pins fly without
			// points.
			if(this.pinpos.y < 14F){
				this.mainScript.soundScript.correctSound();
				this.countPoints = true;
			}else{
				this.countPoints = false;
			}
			
			// After half a second the pin pulses its scale by 1.1 in ten 0.05 s yoyo loops. The
			// flight starts at one second and ends in showEmiter.
			HOTween.To(pin.transform, 0.05F, new TweenParms().Delay(0.5F).Ease(EaseType.EaseInOutBounce).Prop("localScale", new Vector3(1.1F, 1.1F,1), true).Loops(10, LoopType.Yoyo));
			
			HOTween.To(pin.transform, 0.5F, 
								new TweenParms().Delay(1F).Ease(EaseType.EaseOutQuad).Prop("position", temp, true).OnComplete(showEmiter));
			
			// Recorded before advancing, so returnClaw and showSegment can tell that a pin has
			// fired.
			this.lastPinActivated = this.pincounter;
			this.pincounter = this.pincounter+1;
			
		}
	}
	
	public void updateBombs(){
		for(int i = 0; i<bombsCount;i++){
			bombsArray[i].GetComponent<BombBehaviour>().updateCounter();
		}
	}
	
	/// <summary>
	/// Places the claw on the first path cell after hiding children 1 to 4. Translate is relative,
	/// so the claw must still be at its scene position. With reb false it also moves the hole and
	/// the prize; with reb true it shows child 0 instead.
	/// </summary>
	void setClawStart(bool reb){
		this.claw.transform.GetChild(1).gameObject.SetActive(false);
		this.claw.transform.GetChild(2).gameObject.SetActive(false);
		this.claw.transform.GetChild(3).gameObject.SetActive(false);
		this.claw.transform.GetChild(4).gameObject.SetActive(false);
		// For a first cell at x = 2 this gives 0.5 + 2*3.6 + 1.25 = 8.95.
		this.xposition = levelXposition+advancedArray[0,0]*kvadrat+1.25F;
		this.yposition = (-levelYposition+advancedArray[0,1]*kvadrat+0.8F);
		this.claw.gameObject.SetActive(true);
		this.claw.transform.Translate(xposition, yposition, -1F);
		// Slot 0 of the undo positions holds the start, which returnClaw restores after undoing
		// the first move.
		this.lastClawPosition[0] = this.claw.transform.position;
		if(!reb){
			this.hole.transform.Translate((xposition-2), 0, 0);
			float holepos = this.levelXposition+prize_location*kvadrat;
			this.prize.transform.GetChild(0).transform.Translate(holepos, 0, 0);
		}else{
			this.claw.transform.GetChild(0).gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Undoes the last animateClaw. It shakes the claw, restores the saved position and rotation,
	/// hides the cable pieces revealed since then, and rewinds the direction, cell and pin
	/// counters.
	/// </summary>
	public void returnClaw(){
		if(this.lastPinActivated > -1){
			this.animationStepsArrayCounter--;
			// Six 0.05 s yoyo loops of 0.2 units, sideways when the claw last moved horizontally
			// and vertical when it moved down.
			if(this.oldDir != "down"){
				HOTween.To(this.claw.transform, 0.05F, new TweenParms().Ease(EaseType.Linear).Prop("position", new Vector3(0.2F, 0F,0), true).Loops(6, LoopType.Yoyo));
			}else{
				HOTween.To(this.claw.transform, 0.05F, new TweenParms().Ease(EaseType.Linear).Prop("position", new Vector3(0F, 0.2F,0), true).Loops(6, LoopType.Yoyo));
			}
			

			// Drops the directions of the undone cells. If no move record remains, the history
			// resets to the start.
			if(this.animationStepsArrayCounter > -1){
				this.directionCounter = this.directionCounter - animationStepsArray[this.animationStepsArrayCounter]; 
			}else{
				this.directionCounter = 0;
			}
			
			if(this.directionCounter > 0){
				this.oldDir = dir[this.directionCounter];
			}else{
				this.oldDir = "down";
			}
			
			// Stepping back one slot selects the position and rotation saved before the undone
			// move. Below zero the counter is clamped to 0 and nothing is restored.
			this.lastPositionCounter--;
			if(this.lastPositionCounter > -1){
				this.claw.transform.position = lastClawPosition[this.lastPositionCounter];
				this.claw.transform.rotation = lastClawRotation[this.lastPositionCounter];
				
				// Hides pieces from the top down until sCounter matches the count saved when that
				// move began. Example: with 6 saved and sCounter at 9, pieces 8, 7 and 6 are
				// hidden.
				while(lastSegment[this.lastPositionCounter] < this.sCounter){
					this.sCounter--;
					if(this.sCounter > -1){
						Segment segment = segments[this.sCounter];
						segment.piece.gameObject.SetActive (false);
					}	
				}
			}else{
				this.lastPositionCounter = 0;
			}
			
			if(this.sCounter < 0){
				this.sCounter = 0;
			}
			
			// Moves the next cell back by the number of cells the undone move walked.
			if(this.animationStepsArrayCounter > -1){
				this.currentAnimationPoint = this.currentAnimationPoint - animationStepsArray[animationStepsArrayCounter]; 
			}
			
			if(this.pincounter > 0){
				this.pincounter = this.pincounter - 1;
			}
			
		}
	}
	
	/// <summary>
	/// Set once the claw opens at the end of the path. From then on, the two callbacks below stop
	/// swapping claw children.
	/// </summary>
	bool clawAnimated = false;
	void completeClawAnimation(){
		if(!clawAnimated){
			this.claw.gameObject.transform.GetChild(2).gameObject.SetActive(false);
			this.claw.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Paired with completeClawAnimation as the OnComplete of alternating scale tweens, so children
	/// 0 and 2 swap twice per cell.
	/// </summary>
	void halfClawAnimation(){
		if(!clawAnimated){
			this.claw.gameObject.transform.GetChild(0).gameObject.SetActive(false);
			this.claw.gameObject.transform.GetChild(2).gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Walks the claw along advancedArray from the current cell until it lands on a level point.
	/// All tweens are scheduled up front with a delay of one second per cell. Undo data is recorded
	/// first, and in campaign 4 a pending bonus may be spawned.
	/// </summary>
	public void animateClaw(){
		if(animationStepsArrayCounter < 0){
			animationStepsArrayCounter = 0;
		}
		// A bonus spawned by the previous move is triggered before moving on.
		if(this.currentBonus != null){
			this.currentBonus.GetComponent<BonusBehavior>().exploder();
		}
		if(true){
			this.animationStepsCounter = 0;
			// Saves the revealed piece count and the rotation for returnClaw before the slot index
			// advances.
			this.lastSegment[this.lastPositionCounter] = this.sCounter;
			this.lastClawRotation[this.lastPositionCounter] = this.claw.transform.rotation;
			
			this.lastPositionCounter++;
			
			
			int x1 = advancedArray[this.currentAnimationPoint-1,0];
			int y1 = advancedArray[this.currentAnimationPoint-1,1];
			int delay = 0;
			bool breaker = false;
			while(!breaker){
				int x2 = advancedArray[this.currentAnimationPoint,0];
				int y2 = advancedArray[this.currentAnimationPoint,1];
				this.animationStepsCounter++;
				
				// Checks the target cell against every level point. A match ends the walk after
				// this cell, and a match on the last point also finishes the level. The
				// zero-length emitter tween acts as a timer that fires explodePin when this cell's
				// move starts; explodePin's own one-second delay covers the move.
				for(int i = 0;i<this.pointsLength;i++){
					int pointx = pArray[i,0];
					int pointy = pArray[i,1];
					if(pointx == x2 && pointy == y2){
						if(i == (pointsLength-1)){
							this.mainScript.levelFinished();
						}
						breaker = true;
						HOTween.To(this.emiter.transform, 0.0F, 
						new TweenParms().Delay(delay).Ease(EaseType.Linear).Prop("position", emitPos, false).OnComplete(explodePin));
					}
				}

				
				this.mainScript.soundScript.movementSound(delay);
				int rotation = 0;
				// Only turns to or from down rotate the claw: down to left is -90, down to right
				// is +90, left to down is +90 and right to down is -90. Left after right, and the
				// reverse, get no rotation.
				int nextMoveHor = (x2 - x1);
				
				if(nextMoveHor == -1){
					this.newDir = "left";
					if(this.oldDir == "down"){
						rotation = -90;
					}
				}else if(nextMoveHor == 1){
					this.newDir = "right";
					if(this.oldDir == "down"){
						rotation = 90;
					}
				}else{
					this.newDir = "down";
					if(this.oldDir == "left"){
						rotation = 90;
					}else if(this.oldDir == "right"){
						rotation = -90;
					}
				}
			
				// World offset of one cell move; moving one cell right gives xposition 3.6. Grid y
				// grows downward, so the tweens below negate it.
				xposition = (x2-x1)*kvadrat;
				yposition = (y2-y1)*kvadrat;
				x1 = x2;
				y1 = y2;
				
				// A bonus is spawned at the cell after the target when that cell is the next
				// recorded bonus position, which is a midpoint that build inserted for a two-cell
				// jump.
				if(this.mainScript.campaign == 4){
					if(this.bonusPositions[this.bonusPositionsCount] == this.currentAnimationPoint+1){
						Transform bonusnew = bonus.transform;
						Vector3 oldpos = bonus.transform.localPosition;
						
						int xpos = this.advancedArray[this.currentAnimationPoint+1, 0];
						int ypos = this.advancedArray[this.currentAnimationPoint+1, 1];
						float xposi = this.levelXposition + xpos * kvadrat - 7.8F;
						float yposi = this.levelYposition + ypos * kvadrat - 12.8F;
						// The template bonus is cloned at that cell, given the emitter references
						// and positions, and kept as currentBonus so the next move triggers it.
						Transform inst = Transform.Instantiate(bonusnew, new Vector3(xposi, -yposi, oldpos.z), Quaternion.identity);
						inst.transform.GetComponent<BonusBehavior>().mainScript = this.mainScript;
						if(this.mainScript.timedGame == true){
							inst.transform.GetComponent<BonusBehavior>().timed = true;
						}
						this.currentBonus = inst;
						inst.parent = bonus.transform.parent;
						inst.transform.GetComponent<BonusBehavior>().emiter1 = this.emiter;
						inst.transform.GetComponent<BonusBehavior>().emiter2 = this.emiter2;
						inst.transform.GetComponent<BonusBehavior>().pointPos = this.emitPos;
						inst.transform.GetComponent<BonusBehavior>().movePos = this.emitPos2;
						inst.transform.GetComponent<BonusBehavior>().showMe();
						this.bonusPositionsCount++;
					}
				}
				
				// Four 0.25 s relative scale pulses fill the one-second step, each ending in a
				// frame swap.
				HOTween.To(this.claw.transform, 0.25F, 
						new TweenParms().Delay(delay).Ease(EaseType.Linear).Prop("localScale", new Vector3(0.1F, 0.1F, 1), true).OnComplete(halfClawAnimation));
				HOTween.To(this.claw.transform, 0.25F, 
						new TweenParms().Delay(delay+0.25F).Ease(EaseType.Linear).Prop("localScale", new Vector3(-0.1F, -0.1F, 1), true).OnComplete(completeClawAnimation));
				
				HOTween.To(this.claw.transform, 0.25F, 
						new TweenParms().Delay(delay+0.5F).Ease(EaseType.Linear).Prop("localScale", new Vector3(0.1F, 0.1F, 1), true).OnComplete(halfClawAnimation));
				HOTween.To(this.claw.transform, 0.25F, 
						new TweenParms().Delay(delay+0.75F).Ease(EaseType.Linear).Prop("localScale", new Vector3(-0.1F, -0.1F, 1), true).OnComplete(completeClawAnimation));
				
				
				// A straight step is split into three 0.333 s relative tweens that move 0, 1/3 and
				// 2/3 of the cell. For one cell right that is 0 + 1.2 + 2.4 = 3.6. Each completion
				// reveals one cable piece.
				float xposit3 = xposition/3;
				float yposit3 = yposition/3;
				if(rotation == 0){
					for(int i = 0; i < 3; i++){
						HOTween.To(this.claw.transform, 0.333F, 
						new TweenParms().Delay(delay+(i*0.333F)).Ease(EaseType.Linear).Prop("position", new Vector3(xposit3*i, -yposit3*i,0), true).OnComplete(showSegment));
						// animationsCounter counts pending movement tweens, and showSegment treats
						// zero as the end of the move.
						this.animationsCounter++;
					}
					delay++;
				}else{
					// A turn rotates over a full second while two moves run: first one third of
					// the cell, then two thirds if this is the last cell, otherwise four thirds
					// (five thirds in total).
					HOTween.To(this.claw.transform, 1F, 
						new TweenParms().Delay(delay+.1F).Prop("rotation", new Vector3(0F, 0F, rotation),true).Ease(EaseType.Linear));
					//Anim Segment, prvi dio
					HOTween.To(this.claw.transform, 0.333F, 
					new TweenParms().Delay(delay+0.333F).Ease(EaseType.Linear).Prop("position", new Vector3(xposit3, -yposit3,0), true).OnComplete(showSegment));
					this.animationsCounter++;
					if(breaker){
						HOTween.To(this.claw.transform, 0.666F, 
						new TweenParms().Delay(delay+.666F).Ease(EaseType.Linear).Prop("position", new Vector3(xposit3*2, -yposit3*2,0), true).OnComplete(showSegment));
					}else{
						HOTween.To(this.claw.transform, 0.666F, 
						new TweenParms().Delay(delay+.666F).Ease(EaseType.Linear).Prop("position", new Vector3(xposit3*2*2, -yposit3*2*2,0), true).OnComplete(showSegment));
					}
					this.animationsCounter++;
					delay++;
				}
				
				// Records the direction so turns on the next cell, and returnClaw, can read it.
				this.directionCounter++;
				this.dir[this.directionCounter] = this.newDir;
				this.oldDir = this.newDir;
				this.currentAnimationPoint++;
			}
			// Stores how many cells this call walked, so returnClaw can rewind by the same count.
			this.animationStepsArray[this.animationStepsArrayCounter] = this.animationStepsCounter;
			this.animationStepsArrayCounter++;
		}
		
	}
	
	//Pokreni da pokaze sljedeci segment
	public void showSegment(){
		// Called once per movement tween. When the last pending tween completes, the claw is
		// snapped into place for the next move: back to its saved position if the fired pin is
		// above 10 in y, otherwise onto that pin. The next cable piece is shown on every call.
		this.animationsCounter--;
		if(this.animationsCounter == 0){
			// True when pincounter has been stepped back onto the pin that last fired, as
			// returnClaw does. This call then reports the end to the main script and steps the
			// counter forward again.
			if(this.lastPinActivated == this.pincounter){
				this.mainScript.animationEnded();
				this.pincounter++;
			}
			if(this.currentAnimationPoint < advancedCounter){
				//Ukoliko smo presli crtu, nakon sto se pikade unite staviti claw na vrh crte
				//Postavlja se pozicija claw-a za sljedeci animate, prvu poziciju smo vec odredili u setClawStart()
				if(this.pinpos.y > 10F){
					Vector3 tmp = new Vector3(this.lastClawPosition[this.lastPositionCounter].x, this.lastClawPosition[this.lastPositionCounter].y, -1F);
					this.claw.transform.position = tmp;
				}else{
					Vector3 tmp = new Vector3(this.pinpos.x, this.pinpos.y, -1F);
					this.claw.transform.position = tmp;
				}	
			}	
		}
		Segment tp = this.segments[this.sCounter];
		tp.piece.gameObject.SetActive (true);
		// sCounter stops at the last piece, so extra calls re-show that piece instead of running
		// past segCounter.
		if(this.sCounter < segCounter-1){
			this.sCounter++;
		}
	}
	
	/// <summary>
	/// Number of cable pieces currently revealed, which is also the index of the next one to show.
	/// </summary>
	int sCounter = 0;
	//Inicijalizacija sema
	public void build(int[,] points, int len, Obstacle[] obs, Bomb[] bmbs){
		// Takes len level points (x column, y row) along with obstacles and bombs. It fills in the
		// pins, bombs, obstacles, advancedArray and cable pieces, then places the claw. The
		// counters are not reset here.
		this.pointsLength = len;
		this.pArray = points;
		// The last point's column sets where setClawStart places the prize.
		this.prize_location = points[len-1,0];
		int obsLen = obs.Length;
		int bmbLen = bmbs.Length;
		this.bombsCount = bmbLen;
		Transform bombNew = this.bomb.transform;
		for(int i = 0; i < bmbLen; i++){
			float xbomb = this.levelXposition + bmbs[i].x*kvadrat-7.6F;
			// Bomb rows are shifted down by one, so y+1 is used for placement, for BombBehaviour
			// and for matching pins below.
			float ybomb = this.levelYposition + (bmbs[i].y+1)*kvadrat-13.1F;
			Transform inst = Transform.Instantiate(bombNew, new Vector3(xbomb, -ybomb, -13F), Quaternion.identity);
			inst.transform.GetComponent<BombBehaviour>().init(bmbs[i].x, bmbs[i].y+1, bmbs[i].moves, this.mainScript);
			inst.parent = this.bomb.transform.parent;
			this.bombsArray[i] = inst;
		}
		this.bomb.gameObject.SetActive(false);
		
		Transform jarak = this.obstacleHolder.gameObject.transform.GetChild(0).transform;
		Transform newPin = this.pinHolder.gameObject.transform.GetChild(0).transform;
		int cter = 0;
		// Only interior points get pins. Each pin's position also fills lastClawPosition[i], where
		// the claw resumes after i moves.
		for(int i = 1; i < len-1; i++){
			float xpin = this.levelXposition+ pArray[i,0]*kvadrat - 7.8F;
			float ypin = this.levelYposition+ pArray[i,1]*kvadrat - 12.8F;
			Transform inst = Transform.Instantiate(newPin, new Vector3(xpin, -ypin, -12F), Quaternion.identity);
			//hide visibility pins if bomb over them
			for(int j = 0; j < bmbLen; j++){
				// A pin on the same cell as a bomb starts fully transparent until showPin reveals
				// it.
				if(bmbs[j].x == pArray[i,0] && bmbs[j].y+1 == pArray[i,1]){
					Color temp = inst.gameObject.GetComponent<Renderer>().material.color;
					temp.a = 0F;
					inst.gameObject.GetComponent<Renderer>().material.color = temp;
				}
			}
			inst.parent = this.pinHolder.transform;
			pins_array[cter] = inst;
			this.lastClawPosition[i] = inst.transform.position;
			pincount++;
			cter++;
		}
		newPin.gameObject.SetActive(false);
		
		// Each obstacle becomes width cells, one per column starting at x. Each cell maps a 2 by 1
		// atlas area chosen by where it lies in the run.
		for(int i = 0; i < obsLen; i++){
			float xobs = this.levelXposition+ obs[i].x*kvadrat - 7.6F;
			float yobs = this.levelYposition+ obs[i].y*kvadrat - 11.0F;
			for(int j = 0; j < obs[i].width;j++){
				Transform inst = Transform.Instantiate(jarak, new Vector3(xobs, -yobs, 0F), Quaternion.identity);
				inst.parent = jarak.parent;
				obstacle_array[obstacleCounter] = inst;
				obstacleCounter++;
			
				// A run starting at column 0 uses row 2 for its first cell (column 2 if the run is
				// longer than one cell, else column 0). Every cell of a run at column 4, and the
				// last cell of runs 1+4, 2+3 and 3+2 (start plus width), use (2,4). Other first
				// cells use (1,2), other last cells (1,4) and middle cells (1,3).
				if(obs[i].x == 0 && j == 0){
					if(obs[i].width > 1){
						setupMesh(inst, 2, 2, 2, 1);
					}else{
						setupMesh(inst, 0, 2, 2, 1);
					}
				}else if(obs[i].x == 4){
					setupMesh(inst, 2, 4, 2, 1);
				}else if(obs[i].x == 1 && obs[i].width == 4 && j == 3){
					setupMesh(inst, 2, 4, 2, 1);
				}else if(obs[i].x == 2 && obs[i].width == 3 && j == 2){
					setupMesh(inst, 2, 4, 2, 1);
				}else if(obs[i].x == 3 && obs[i].width == 2 && j == 1){
					setupMesh(inst, 2, 4, 2, 1);
				}else if(j == 0 && obs[i].x != 0){
					setupMesh(inst, 1, 2, 2, 1);
				}else if(j == obs[i].width-1){
					setupMesh(inst, 1, 4, 2, 1);
				}else{
					setupMesh(inst, 1, 3, 2, 1);
				}
				
				xobs = xobs+kvadrat;
			}
		}
		jarak.gameObject.SetActive(false);
		
		
		
		//Advanced direkcije
		int x1 = 0;
		int y1 = 0;
		int actualPointX = 0;
		int actualPointY = 0;
		// Expands the points into single-cell steps. A move of two columns or two rows gets one
		// inserted midpoint, whose index is saved as a bonus position. Downward moves of 3 to 5
		// rows get the missing cells without bonuses. Example: (1,0) then (3,0) yields cells
		// (1,0), (2,0), (3,0) and bonus position 1.
		x1 = points[0,0];
		y1 = points[0,1];
		advancedArray[0, 0] = x1;
		advancedArray[0, 1] = y1;
		for(int i = 1;i< len;i++){
			actualPointX = points[i,0];
			actualPointY = points[i,1];
			if(actualPointX - x1 == 2){
				this.bonusPositions[this.bonusPositionsCounter] = this.advancedCounter;
				this.bonusPositionsCounter++;
				advancedArray[advancedCounter, 0] = actualPointX-1;
				advancedArray[advancedCounter, 1] = actualPointY;
				advancedCounter++;
				
			}else if(actualPointX - x1 == 1){
				
			}else if(x1 - actualPointX == 2){
				this.bonusPositions[this.bonusPositionsCounter] = this.advancedCounter;
				this.bonusPositionsCounter++;
				advancedArray[advancedCounter, 0] = actualPointX+1;
				advancedArray[advancedCounter, 1] = actualPointY;
				advancedCounter++;
				
			}else if(x1 - actualPointX == 1){
				
			}else if(actualPointY - y1 == 1){
				
			}else if(actualPointY - y1 == 2){
				this.bonusPositions[this.bonusPositionsCounter] = this.advancedCounter;
				this.bonusPositionsCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-1;
				advancedCounter++;
			}else if(actualPointY - y1 == 3){
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-2;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-1;
				advancedCounter++;
			}else if(actualPointY - y1 == 4){
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-3;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-2;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-1;
				advancedCounter++;
			}else if(actualPointY - y1 == 5){
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-4;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-3;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-2;
				advancedCounter++;
				advancedArray[advancedCounter, 0] = actualPointX;
				advancedArray[advancedCounter, 1] = actualPointY-1;
				advancedCounter++;
			}
			// Each level point is stored after its inserted cells.
			advancedArray[advancedCounter, 0] = actualPointX;
			advancedArray[advancedCounter, 1] = actualPointY;
			advancedCounter++;
			
			x1 = actualPointX;
			y1 = actualPointY;
		}
		
		int xprev = advancedArray[0,0];
		int yprev = advancedArray[0,1];
		
		
		//Pravljenje isjecaka
		xPiecePosition = xprev * kvadrat-this.popravak;
		yPiecePosition = 0.0F;
		
		string pom = "down";
		string pom2 = "down";
		
		// For each cell step, a straight run adds three pieces and a turn adds a curve plus one
		// straight piece. The first downward step adds only two. Left after right, or right after
		// left, adds nothing.
		for(int i = 1; i < advancedCounter; i ++){
			actualPointX = advancedArray[i,0];
			actualPointY = advancedArray[i,1];
			if(actualPointX - xprev == 1){
				pom2 = "right";
				if(pom == "down"){
					addCurveSegment(3);
					addHorizontalSegment(false);
				}else if(pom == "right"){
					addHorizontalSegment(false);
					addHorizontalSegment(false);
					addHorizontalSegment(false);
				}
			}else if(xprev - actualPointX == 1){
				pom2 = "left";
				if(pom == "down"){
					addCurveSegment(4);
					addHorizontalSegment(true);
				}else if(pom == "left"){
					addHorizontalSegment(true);
					addHorizontalSegment(true);
					addHorizontalSegment(true);
				}
			}else if(actualPointY - yprev == 1){
				pom2 = "down";
				if(pom == "down"){
					if(i > 1){
						addVerticalSegment();
						addVerticalSegment();
						addVerticalSegment();
					}else{
						addVerticalSegment();
						addVerticalSegment();
					}
				}else if(pom == "right"){
					addCurveSegment(2);
					addVerticalSegment();
				}else if(pom == "left"){
					addCurveSegment(1);
					addVerticalSegment();
				}
			}
			
			pom = pom2;
			xprev = actualPointX;
			yprev = actualPointY;
		}
		
		// One piece is cloned from the cable template per segment, mapped to its atlas cell, and
		// left hidden for showSegment to reveal.
		Transform cable = this.cableHolder.gameObject.transform.GetChild(0).transform;
		for(int i = 0; i < segCounter; i++){
			float xpin = this.levelXposition+ segments[i].xpos - 7F;
			float ypin = this.levelYposition+ segments[i].ypos - 12F;
			Transform inst = Transform.Instantiate(cable, new Vector3(xpin, -ypin, 0F), Quaternion.identity);
			inst.parent = this.cableHolder.transform;
			segments[i].piece = inst;
			this.setSegment(segments[i]);
		}
		this.cableHolder.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		
		this.setClawStart(false);
		
				
	}
	
	//kreiranje segmenata koja se prilagodjava slotu na Texture2D, svaki slot je 128x128
	private void addStartVerticalSegment(){
		// Same as addVerticalSegment but shifted left by popravak.
		Segment segment = new Segment();
		segment.xpos = this.xPiecePosition;
		segment.ypos = this.yPiecePosition;
		segment.type = "straightVertical";
		segment.xpos = segment.xpos - popravak;
		segments[segCounter] = segment;
		segCounter++;
		this.yPiecePosition = this.yPiecePosition + this.trecina;
	}
	
	private void addVerticalSegment(){
		Segment segment = new Segment();
		segment.xpos = this.xPiecePosition;
		segment.ypos = this.yPiecePosition;
		segment.type = "straightVertical";
		segments[segCounter] = segment;
		segCounter++;
		this.yPiecePosition = this.yPiecePosition + this.trecina;
	}
	
	/// <summary>
	/// Stores a piece at the cursor, then moves the cursor a third of a cell left or right.
	/// </summary>
	private void addHorizontalSegment(bool left){
		Segment segment = new Segment();
		segment.xpos = this.xPiecePosition;
		segment.ypos = this.yPiecePosition;
		segment.type = "straightHorizontal";
		segments[segCounter] = segment;
		segCounter++;
		if(left == true){
			this.xPiecePosition = this.xPiecePosition - this.trecina;
		}else{
			this.xPiecePosition = this.xPiecePosition + this.trecina;
		}
	}
	
	/// <summary>
	/// Stores a curve at the cursor (cases 1 and 4 move the cursor first), then shifts the cursor
	/// past the bend using trecina, popravak and debljina. Example for case 3 from (0, 0): the
	/// cursor moves to (1.2 + 0.36, 1.2 - 0.72 + 0.36) = (1.56, 0.84).
	/// </summary>
	private void addCurveSegment(int num){
		Segment segment = new Segment();
		segment.xpos = this.xPiecePosition;
		segment.ypos = this.yPiecePosition;
		segment.active = false;
		switch(num){
		case 1:
			this.xPiecePosition = this.xPiecePosition - popravak;
			segment.xpos = this.xPiecePosition;
			segment.type = "leftToDown";
			this.yPiecePosition = this.yPiecePosition + this.trecina + popravak;
			break;
		case 2:
			segment.type = "rightToDown";
			this.yPiecePosition = this.yPiecePosition + this.trecina + popravak;
			this.xPiecePosition = this.xPiecePosition + this.trecina + popravak - debljina;
			break;
		case 3:
			segment.type = "upToRight";
			this.yPiecePosition = this.yPiecePosition + this.trecina-debljina + popravak;
			this.xPiecePosition = this.xPiecePosition + this.trecina + popravak; 
			break;
		case 4:
			this.xPiecePosition = this.xPiecePosition - this.trecina - popravak + debljina;
			segment.xpos = this.xPiecePosition;
			segment.type = "upToLeft";
			this.yPiecePosition = this.yPiecePosition + this.trecina + popravak - debljina;
			this.xPiecePosition = this.xPiecePosition - this.trecina;
			break;
		}
		segments[segCounter] = segment;
		segCounter++;
		
	}
	
	/// <summary>
	/// Maps a piece's type to its atlas row and column, applies those UVs and hides the piece. An
	/// unknown type falls back to row 0, column 0.
	/// </summary>
	private void setSegment(Segment seg){
		Transform tmp = seg.piece;
		string lastType = seg.type;
		
		int red = 0;
		int kolona = 0;
		switch(lastType){
		case "straightVertical":
			red = 4;
			kolona = 3;
			break;
		
		case "straightHorizontal":
			red = 2;
			kolona = 3;
			break;
			
		case "upToRight":
			red = 2;
			kolona = 0;
			break;
			
		case "upToLeft":
			red = 2;
			kolona = 1;
			break;
			
		case "leftToDown":
			red = 3;
			kolona = 0;
			break;
		
		case "rightToDown":
			red = 3;
			kolona = 1;
			break;
		}

		setupMesh(tmp, red, kolona, this.duzina, this.visina);
		
		tmp.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Points the quad's UVs at a duzina by visina block of atlas cells starting at row red, column
	/// kolona. Example: row 4, column 3, 1 by 1 gives u 0.375 to 0.5 and v 0.5 to 0.625.
	/// </summary>
	void setupMesh(Transform segment, int red, int kolona, int duzina, int visina){
		Vector2 tmp1;
		tmp1.x = kolona * (1/this.Tiles);
		tmp1.y = red * (1/this.Tiles);
		
		Vector2 tmp2;
		tmp2.x = (kolona+duzina) * (1/this.Tiles);
		tmp2.y = red * (1/this.Tiles);
		
		Vector2 tmp3;
		tmp3.x = (kolona+duzina) * (1/this.Tiles);
		tmp3.y = (red+visina) * (1/this.Tiles);
		
		Vector2 tmp4;
		tmp4.x = kolona * (1/this.Tiles);
		tmp4.y = (red+visina) * (1/this.Tiles);
		
		Mesh mesh;
		
		MeshFilter meshf;
		// Reading MeshFilter.mesh gives this object its own mesh instance, so changing its UVs
		// leaves other clones untouched.
		meshf = segment.GetComponent("MeshFilter")as MeshFilter;
		mesh = meshf.mesh;
		
		// UVs are listed as (u0,v0), (u1,v0), (u0,v1), (u1,v1), so the mesh is expected to have
		// four vertices in that order.
		mesh.uv = new Vector2[]{tmp1, tmp2, tmp4, tmp3};
	}
	
}
