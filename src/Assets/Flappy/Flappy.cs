using UnityEngine;

public class Flappy : MonoBehaviour 
{
	/// <summary>
	/// Order matters: states after Fly stop forward motion, and states from Treedeath on use a
	/// fixed angle.
	/// </summary>
	public enum BIRD
	{
		None,
		Intro,
		Fly,
		Treedeath,
		TreeGrounddeath,
		Grounddeath
	}

	//--------------------------------
	
	public float forward_speed; // speed of "running"
	public float flap_velocity; // power of flap
	public bool additive_flap; // if true flap velocity will be added. else it will be replaced by new velocity value
    public float Ymax;
    public float gravity; // gravity
    public float ground_y; // level of ground. if hit, bird is dead
	public float rotation_force; // rotates clockwise while bird is flapping up and coutrclocwise while his is falling
	public BIRD state; // state of bird
	public MenuButton button_dead;
	public MenuButton button_dead_highscore;
	
	public string _____________;
	// Bird animations, sounds and effects
	
	// Intro
    public AnimationClip anmStart; // Intro Idle
	
	// Fly
	public string ______________;
    public AnimationClip anmFlap; // flapping animation
    public AudioClip sfx_flap; // flapping sound

	// fall animation

	public string _______________;
    public AnimationClip anmFall; // falling animation
    public AudioClip sfx_fall; // falling sound
    
	public string ________________;
    public AnimationClip[] anmTreeHits; // hit palm animation - only 1 of them will be played (randomly)
    public AudioClip[] sfx_treehits; // sounds corresponding to annTreeHits animation (the same order!)
    public GameObject effect_treehit; // special effect that is played at birds coordinates
	
	
	public string _________________;

    public AnimationClip anmTreeDeath; // animation when hits a tree
    public AudioClip sfx_treedeath; // sounds that is played when hit a tree
    public GameObject effect_treedeath; // special effect that is played at birds coordinates
	
	
	public string __________________;
    public AnimationClip anmGroundDeath; // animation when hits a ground with first anim loop playback
    public AudioClip sfx_grounddeath; // sounds that is played when hit a ground
    public GameObject effect_grounddeath; // special effect that is played at birds coordinates (not first playback)
	public AnimationClip anmGroundDeathLoop; // loop animation (after first play)
	
	
	public string ___________________; // next special animations sequence
    public AnimationClip anmTreeGroundDeath; // animation when hits a ground AFTER hitting tree first
    public AudioClip sfx_treegrounddeath; // sounds that is played when hit a ground
    public GameObject effect_treegrounddeath; // special effect that is played at birds coordinates (not first playback)
	public AnimationClip anmTreeGroundDeathLoop; // loop animation (after first play)
	
		
	Transform bird;
    float yspd;
    float nograv; // timer when gravity can't be used
	
	
	float deathtimer; // timer since death. used to cancel score counter and state change
    
	public float treehit_holdtime = 0.5f; // ignore gravity some seconds, keep bird animation state
    public float tree_destroy_delay = 1.0f;
	
	float karate_delay; // some delay in bird controll after hitting the tree before controls enabled
	
	/// <summary>
	/// Set on entering Fly and cleared by SendPlayScores, so scores are sent at most once per run.
	/// </summary>
	bool play_havetosend; // bird can send play to game_center only one time per play

	bool fromtree; // if falling into the ground is come from a tree, this flag is true so it is played slightly different anim
	
	bool deathloop_played; // not again played after 1st death anim
	
	bool startflap; // when game is started, skip 1st flap
	
	float deltatime;
	

	public void StartGame()
	{
		SetState(BIRD.Fly);
		yspd = 0.0f;
		Game.score = 0;
		
		// deathtimer is reset only here, so it must be cleared before each new run.
		deathtimer = 0.0f;
		karate_delay = 0.0f;
		
		deathloop_played = false;
	}
	
 	void Start()
	{
		bird = transform.GetChild(0);
		
		button_dead.renderer.enabled = false;
		button_dead.collider.enabled = false;
		button_dead_highscore.renderer.enabled = false;
		button_dead_highscore.collider.enabled = false;

		nograv = 0;
		
		// Forcing None first keeps the same-state guard in SetState from skipping the Intro setup.
		state = BIRD.None;
		SetState(BIRD.Intro);
        
		// 0.01 s gives 100 fixed physics steps per second.
		Time.fixedDeltaTime = 0.01f;
	}
	
	public void PlayEffect(GameObject effect)
	{
		if (effect != null) Instantiate(effect, transform.position, Quaternion.identity);
	}
	
	public void TreeHitAnim()
	{
		// sfx_treehits must be at least as long as anmTreeHits, because it uses the same random
		// index.
		if (anmTreeHits.Length > 0)
		{
			int ind = Random.Range(0, anmTreeHits.Length);
			bird.animation.CrossFade((anmTreeHits[ind].name));
			audio.PlayOneShot(sfx_treehits[ind]);
			// While karate_delay is positive, a flap does not restart the flap animation.
			karate_delay = anmTreeHits[ind].length;
		}
	}
	
	public void SetState(BIRD newstate)
	{
		// Re-entering the current state does nothing, so effects, sounds and game-over buttons
		// fire only once per transition.
		if (newstate == state) return;
		
		state = newstate;
		switch (state)
		{
		case BIRD.None:
			break;
			
		case BIRD.Intro:
			ShowAdmob.showad = true;
			Game.score = 0;		
			bird.animation.CrossFade(anmStart.name, 0.01f);
			break;
			
		case BIRD.Fly:
			play_havetosend = true;
			nograv = 0;
			bird.animation.CrossFade(anmFlap.name);		
			break;
			
		case BIRD.Treedeath:
			yspd = 0f;
			// Holds the bird in the air for treehit_holdtime seconds before gravity resumes.
			nograv = treehit_holdtime;
			
			PlayEffect(effect_treedeath);
			bird.animation.CrossFade(anmTreeDeath.name);
			if (sfx_treedeath != null) audio.PlayOneShot(sfx_treedeath);
			break;
		
		case BIRD.TreeGrounddeath:
			yspd = 0f; 	
			
			PlayEffect(effect_treegrounddeath);
			bird.animation.CrossFade(anmTreeGroundDeath.name);
			if (sfx_treegrounddeath != null) audio.PlayOneShot(sfx_treegrounddeath);
			
			// Push game over buttons
			if (Game.score > PlayerPrefsM.score)
				button_dead_highscore.Push();
			else
				button_dead.Push();
			break;
			
		case BIRD.Grounddeath:
			yspd = 0f; 
			
			PlayEffect(effect_grounddeath);
			if (sfx_grounddeath != null) audio.PlayOneShot(sfx_grounddeath);
			bird.animation.CrossFade(anmGroundDeath.name, 0.01f);
			
			// Push game over buttons
			if (Game.score > PlayerPrefsM.score)
				button_dead_highscore.Push();
			else
				button_dead.Push();
				
			 break;
		}
	}
	
	// ------------------------------------------------------------------------

	void GoForward()
	{
		float delta = deltatime;
		
		// no forward movement after hitting a tree or the ground
		
		if (state > BIRD.Fly) return;
		
		Vector3 pos = transform.position;
		
		pos.z += forward_speed * delta;
		
        transform.position = pos;
	}
	
	void Gravity()
	{
		float delta = deltatime;
		
		// no influence in intro state
		if (state == BIRD.Intro || nograv > 0)
		{
			nograv -= delta;
			return;
		}
		
		Vector3 pos = transform.position;
		
		yspd += gravity * delta;
		pos.y += yspd * delta;
		
		// hitting a floor "bounce"
		if (pos.y <= ground_y)
		{
			// Cancels this frame's gravity, so yspd stays at the 0 that SetState set while the
			// bird rests on the ground.
			yspd -= gravity * delta;
			pos.y = ground_y;
			
			// A ground hit after a tree hit plays the tree-ground variant instead of the plain
			// ground death.
			if (state == BIRD.Treedeath || state == BIRD.TreeGrounddeath)
				 SetState(BIRD.TreeGrounddeath);
			else SetState(BIRD.Grounddeath);
		}
		
		// limit to upper limit
		if (pos.y > (Ymax + 0.2f)) pos.y = (Ymax + 0.2f);
		
		transform.position = pos;
	}
	
	void SendPlayScores()
	{
		if (!play_havetosend) return;
		
		play_havetosend = false;
		
		if (GameCenter.instance != null)
		{
			GameCenter.instance.SetMyScore(Game.score);
			
			// Every threshold reached is sent, so a score of 50 sends the 5, 10, 25 and 50
			// achievements.
			if (Game.score >=   5) GameCenter.instance.AddAchivment("achievement_5_pts_award");
			if (Game.score >=  10) GameCenter.instance.AddAchivment("achievement_10_pts_award");
			if (Game.score >=  25) GameCenter.instance.AddAchivment("achievement_25_pts_award");
			if (Game.score >=  50) GameCenter.instance.AddAchivment("achievement_50_pts_award");
			if (Game.score >= 100) GameCenter.instance.AddAchivment("achievement_100_pts_award");
			if (Game.score >= 200) GameCenter.instance.AddAchivment("achievement_200_pts_award");
		}
	}
	
	void LateUpdate() 
	{
		// smoothDeltaTime damps frame spikes in the movement below.
		deltatime = Time.smoothDeltaTime;
		
		// hide admob during game play
		ShowAdmob.hide = false;
		// The hide flag is cleared before the pause check, so the ad is not hidden while paused.
		if (Game.pause) return;
		if (state == BIRD.Fly || state == BIRD.Treedeath) ShowAdmob.hide = true;
		
		// global restart - this method can be called from everywhere - tap screen to new intro state
		if (Restarter.RESTART) { 
			yspd = 0.0f;
			SetState(BIRD.Intro);
			return; 
		}
		
		// physics
		Gravity();
		GoForward();
		
		// angle
		Vector3 ang = Vector3.zero;
		
		// hit a palm or dying on a ground - bird is looking into eyes (fixed angle)
		if (state >= BIRD.Treedeath) ang.x = 270;
		else ang.x = (-yspd * rotation_force) + 270f;
		
		// max angle 5 degrees
		if (ang.x >= 355) ang.x = 355;
		
		transform.eulerAngles = ang;
		
		// if no menu button - proceed to state functions
		
		if (Control.touching == null || Control.touching.GetComponent("MenuButton") == null)
		switch (state)
		{
		case BIRD.Intro:
			// startflap makes the first Fly frame flap without a new tap.
			startflap = true;
			if (Control.touch_press) StartGame();
			break;
		
		case BIRD.Fly:
			karate_delay -= deltatime;
			
			if (Control.touch_press || startflap)
			{
				startflap = false;
				audio.PlayOneShot(sfx_flap);
				
				// for playing flap anim not in any counter delay
				if (karate_delay <= 0)
				{
					bird.animation[anmFlap.name].time = 0;
					bird.animation.CrossFade(anmFlap.name, 0.1f);
				}
				
				
				// At or above Ymax a flap sets half of flap_velocity, ignoring additive_flap.
				if (transform.position.y < Ymax)
				{
					if (additive_flap) yspd += flap_velocity;
					else yspd = flap_velocity;
				} else yspd = flap_velocity / 2;
			}
				
			if (!bird.animation.isPlaying)
			{
				bird.animation.CrossFade(anmFall.name, 0.1f);
				if (sfx_fall != null) audio.PlayOneShot(sfx_fall);
			}
		
			break;
		
		case BIRD.TreeGrounddeath:
			deathtimer += deltatime;
			// After the first death animation's length, the loop, the ad and the score send run
			// once, guarded by deathloop_played.
			if (bird.animation[anmTreeGroundDeath.name].length <= deathtimer && !deathloop_played)
			{
				// Show Admob ad
				ShowAdmob.showad = true;
				
				bird.animation.CrossFade(anmTreeGroundDeathLoop.name);
				deathloop_played = true;
				
				// Send scores to Game Center
				SendPlayScores();
			}
			break;
			
		case BIRD.Grounddeath:
			deathtimer += deltatime;
			if (bird.animation[anmGroundDeath.name].length <= deathtimer && !deathloop_played)
			{
				// Show Admob ad
				ShowAdmob.showad = true;
				
				bird.animation.CrossFade(anmGroundDeathLoop.name);
				deathloop_played = true;
				
				// Send scores to Game Center
				SendPlayScores();
			}
			break;
		}
	}
}
