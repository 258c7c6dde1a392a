/*
 * Extends the paddle boat so that, besides the player, pet and loose items, one AI-driven rider
 * held in archer can board and steer toward aiDriveTarget. Trigger enter and exit find the object
 * a collider stands for, read its IBotable, and route it to the player, pet, archer or item
 * boarding calls. UnboatAll empties every slot when the boat lets go of its riders. While
 * ciganskeKanoe is set, player paddle presses and player hits run island-specific checks. These
 * checks clear the flag, detach the archer through UpdateBoat(null) and set static Utok flags on
 * AI classes.
 */
using UnityEngine;
using System;

public class BaseCanoe : BasePaddleBoat
{
	public bool ciganskeKanoe;
	public bool archerIsOnBoat
	{
		get
		{
			return this.archer != null;
		}
	}

	protected override void OnBoatEnter()
	{
		HintManager.instance.ShowHint(18);
		
		base.OnBoatEnter();
	}
	
	protected override void OnCollisionEnter(Collision col)
	{
		if(archerIsOnBoat)
		{
			// Only contacts on layers 22, 28 or 29 while an archer rides go further, and the
			// archer is cast to EnemyShooterAI16, so an archer in the slot must be that type.
			if(col.gameObject.layer == 22 || col.gameObject.layer == 28 || col.gameObject.layer == 29)
			{
				// stopOnBoat is cleared only when the Stats object is neither on a boat nor in
				// water, as CharacterMotorSwimming reports it.
				if(!Stats.instance.onBoat && !Stats.instance.gameObject.GetComponent<CharacterMotorSwimming>().IsInWater())
				{
					(archer as EnemyShooterAI16).stopOnBoat = false;
				}
			}
		}
		base.OnCollisionEnter(col);
	}
	protected override void OnTriggerEnter(Collider col)
	{
		// Nothing happens while notDestroying is false or for trigger colliders, so only solid
		// colliders can board.
		if(!notDestroying || col.isTrigger)
		{
			return;
		}
		
		GameObject transferObject;
		// A layer 31 collider not tagged enemyTrap is resolved to the object its MobBoatTransfer
		// names, and that component must be present.
		if(col.gameObject.layer == 31 && col.gameObject.tag != "enemyTrap")
		{
			transferObject = col.gameObject.GetComponent<MobBoatTransfer>().transferedObject;
		}
		else
		{
			transferObject = col.gameObject;
		}
		
		// Only unparented objects may board, so anything already carried by a boat or nested in a
		// hierarchy is ignored on enter.
		if(transferObject.transform.parent == null)
		{
			var boatController = transferObject.GetComponent<IBotable>();
			
			if(boatController != null)
			{
				// Branch order sets priority: player wins over pet, and AIDriveMode is checked
				// only for objects that are neither, so all other objects board as items.
				if(boatController.IsPlayer)
				{
					BoatPlayer(boatController);
					// The player is boarded first, then the enter hooks and SetLerpBoat run.
					OnBoatEnter();
					SetLerpBoat();
				}
				else if(boatController.IsPet)
				{
					BoatPet(boatController);
				}
				else if(boatController.AIDriveMode)
				{
					BoatArcher(boatController);
				}
				else
				{
					BoatItemMobEnemy(boatController);
				}
			}
		}
	}
	
	protected override void OnTriggerExit(Collider col)
	{
		if(!notDestroying || col.isTrigger)
		{
			return;
		}
		
		GameObject transferObject;
		if(col.gameObject.layer == 31 && col.gameObject.tag != "enemyTrap")
		{
			transferObject = col.gameObject.GetComponent<MobBoatTransfer>().transferedObject;
		}
		else
		{
			transferObject = col.gameObject;
		}
		
		// This mirrors the enter check: only objects whose root is this boat are unboarded, and
		// other leaving colliders are ignored.
		if(transferObject.transform.root == transform)
		{
			var boatController = transferObject.GetComponent<IBotable>();
			
			if(boatController != null)
			{
				if(boatController.IsPlayer)
				{
					UnboatPlayer(boatController);
				}
				else if(boatController.IsPet)
				{
					UnboatPet(boatController);
				}
				else if(boatController.AIDriveMode)
				{
					UnBoatArcher(boatController);
				}
				else
				{
					UnBoatItemMobEnemy(boatController);
				}
			}
		}
	}
	
	public IBotable archer;
	[HideInInspector] public Transform aiDriveTarget;

	protected override void UnboatAll()
	{
		if(playerIsOnBoat)
		{
			UnboatPlayer(player);
		}
		
		if(petIsOnBoat)
		{
			UnboatPet(pet);
		}
		
		if(archerIsOnBoat)
		{
			// UnBoatArcher also clears the archer slot and aiDriveTarget before the item loop
			// runs.
			UnBoatArcher(archer);
		}
		
		// Every child of items is assumed to carry IBotable; a child without it throws here.
		// Walked from the end, as UnBoatItem unparents each child and shrinks the list.
		for(int i = items.transform.childCount - 1; i >= 0; i--)
		{
			IBotable bot = items.transform.GetChild(i).gameObject.GetComponent<IBotable>();
			UnBoatItem(bot, !bot.IsPlayer);
		}
	}
	
	protected virtual void BoatArcher(IBotable archer)
	{
		if(CheckForBoatItemFail(archer))
		{
			return;
		}
		
		// Only the first archer takes the slot and gets UpdateBoat with this canoe. Another
		// AI-driven object still goes through BoatItem but never drives.
		if(!archerIsOnBoat)
		{
			this.archer = archer;
			archer.UpdateBoat(new System.Object[]{this});
		}
		BoatItem(archer, gameObject.transform, true);
	}
	
	protected virtual void UnBoatArcher(IBotable archer)
	{
		if(CheckForUnBoatItemFail(archer))
		{
			return;
		}

		// The slot is freed only when the leaving object is the current archer, matched by
		// myGameobject. Clearing aiDriveTarget also stops ArcherControlBoat.
		if(archerIsOnBoat && archer.myGameobject == this.archer.myGameobject)
		{
			this.archer = null;
			archer.UpdateBoat(null);
			aiDriveTarget = null;
		}
		UnBoatItem(archer, true);
	}
	
	protected override bool CaneControlBoat()
	{
		// Player control needs base approval plus either no archer or an IDamegable archer whose
		// Kaput is true. An archer that is not IDamegable blocks control for as long as it rides.
		return base.CaneControlBoat() && (!archerIsOnBoat || (archer is IDamegable && (archer as IDamegable).Kaput));
	}
	
	protected override Vector3 BoatControlDirection()
	{
		if(playerIsOnBoat)
		{
			return base.BoatControlDirection();
		}
		
		// With no player aboard, the archer's facing picks which end counts as forward. An archer
		// facing against transform.forward yields -transform.forward.
		return Vector3.Dot(archer.myTransform.forward, transform.forward) < 0 ? -transform.forward : transform.forward;
	}
	
	protected override void ControlBoat()
	{
		if(playerIsOnBoat)
		{
			if(CaneControlBoat())
			{
				ControlMove(ControlsInput());
			}
		}
		else if(archerIsOnBoat && !playerIsOnBoat && aiDriveTarget && archer is IDamegable && !(archer as IDamegable).Kaput)
		{
			// AI steering needs no player aboard, a drive target and a live IDamegable archer; if
			// any of these is missing, nothing steers.
			ArcherControlBoat();
		}
	}
	
	protected override Vector3 ControlsInput()
	{
		// The key check runs each time player input is read, before the keys are returned.
		CheckForSteal();
		return base.ControlsInput();
	}

	/// <summary>
	/// The paddle cycle is timed instead of keyed: paddleTimer counts down from 1, paddles while
	/// above 0.2, only damps rotation between 0 and 0.2, and resets to 1 once below 0. At 60 fps
	/// that is about 48 frames of paddling per cycle.
	/// </summary>
	protected virtual void ArcherControlBoat()
	{
		var currentSpeed = rigibody.velocity.magnitude;

		if(paddleTimer < 0)
		{
			BreakRotation();
			paddleTimer = 1;
		}
		else if(paddleTimer < 0.2f)
		{
			paddleTimer -= Time.deltaTime;
			BreakRotation();
		}
		else
		{
			paddleTimer -= Time.deltaTime;

			var direction = BoatControlDirection();
			// angle2 is the cosine between hull direction and target bearing, negated when the
			// EnemyShooterAI16 distance is under 64. Example: a target dead ahead at distance 30
			// gives 1 × -1 = -1, so the boat backs off.
			var angle2 = Vector3.Dot(direction ,(aiDriveTarget.position - transform.position).normalized) * (archer.myGameobject.GetComponent<EnemyShooterAI16>().distance < 64 ? -1 : 1);

			if(angle2 < -0.5f)
			{
				// Only the speed along direction is kept, and sideways drift is dropped each
				// frame, before backwardAcceleration × deltaTime is subtracted.
				rigibody.velocity = currentSpeed * Vector3.Dot(direction, rigibody.velocity.normalized) * direction  - direction * backwardAcceleration * Time.deltaTime;
				BreakRotation();
			}
			else
			{
				// angle3 > 0 means the target lies to the right, which drives paddleRotation
				// toward -rotationAngle. Left drives it toward +rotationAngle, and exactly 0
				// changes nothing.
				var angle3 = Vector3.Dot(transform.right , (aiDriveTarget.position - transform.position).normalized);
				if(angle3 > 0f)
				{
					rigibody.velocity = currentSpeed * Vector3.Dot(direction, rigibody.velocity.normalized) * direction + direction * forwardAcceleration * Time.deltaTime;
					paddleRotation = paddleRotation > -rotationAngle ? paddleRotation - Time.deltaTime * rotationAngle : paddleRotation;
				}
				else if(angle3 < 0f)
				{
					rigibody.velocity = currentSpeed * Vector3.Dot(direction, rigibody.velocity.normalized) * direction + direction * forwardAcceleration * Time.deltaTime;
					paddleRotation = paddleRotation < rotationAngle ? paddleRotation + Time.deltaTime * rotationAngle : paddleRotation;
				}
			}
		}
		
		// The turn rate scales with speed: at half maxSpeed with paddleRotation 30, the boat turns
		// 15 degrees per second.
		transform.Rotate(Vector3.up, paddleRotation * Time.deltaTime * (currentSpeed / maxSpeed));
	}
	
	public override void Hit(float damage, int player)
	{
		base.Hit(damage, player);
		// It runs after base.Hit, so HP already includes this hit.
		AztekCanoeDamaging(player);
	}

	protected void CheckForSteal()
	{
		// Each paddle key pressed this frame calls CanoeSteal separately.
		if(!ciganskeKanoe){return;}
		
		if(Options1.instance.SailRight_KeyDown())
		{
			CanoeSteal();
		}
		
		if(Options1.instance.SailLeft_KeyDown())
		{
			CanoeSteal();
		}
		
		if(Options1.instance.SailBackward_KeyDown())
		{
			CanoeSteal();
		}
	}
	
	private void AztekCanoeDamaging(int player)
	{
		if(!ciganskeKanoe || player != (int)HittableSubType.PLAYER){return;}
		
		int id = GameManager.GetIslandID();
		
		// checkForHP is true when this hit left HP at or below 0 while notDestroying is still
		// true. It forces all four Utok-setting branches below on any island, including
		// VillagerGenerator.Spawn(true).
		bool checkForHP = (HP <= 0 && notDestroying);
			
		// ShowHint is called only on island 8 with Utok unset, and the branch fires when it
		// returns false. If ShowHint(53) returns true, nothing changes.
		if(checkForHP || (id == 8 && !VillagerAI.Utok && !HintManager.instance.ShowHint(53)))
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
			
			VillagerAI.Utok = true;
			VillagerGenerator.instance.Spawn(true);
		}
		
		// This also covers a Utok flag that was set elsewhere before this hit.
		if(id == 8 && VillagerAI.Utok)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		if(checkForHP || ((id == 18 || id == 42) && (!TraderAI18.Utok && !HintManager.instance.ShowHint(54))))
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
			
			TraderAI18.Utok = true;
		}
		
		if((id == 18 || id == 42)  && TraderAI18.Utok)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		// On island 24, any player hit clears the flag.
		if(id == 24)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		if(checkForHP || ((id == 44 || id == 45) && (!AztecAI.Utok && !HintManager.instance.ShowHint(55))))
		{
			AztecAI.Utok = true;
			
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		if(checkForHP || (id == 47 && (!AztecAI.Utok2 && !HintManager.instance.ShowHint(56))))
		{
			AztecAI.Utok2 = true;
			
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
	}
	
	private void CanoeSteal()
	{
		int id = GameManager.GetIslandID();
		
		// These island rules match AztekCanoeDamaging, but they are triggered by paddle keys, use
		// other hint numbers and have no HP override.
		if((id == 8 && !VillagerAI.Utok && !HintManager.instance.ShowHint(24)))
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
			VillagerAI.Utok = true;
			VillagerGenerator.instance.Spawn(true);
		}
		
		if(id == 8 && VillagerAI.Utok)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		if(((id == 18 || id == 42) && !TraderAI18.Utok && !HintManager.instance.ShowHint(38)))
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
			TraderAI18.Utok = true;
		}
		
		if((id == 18 || id == 42) && TraderAI18.Utok)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}

		if(id == 24)
		{
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}		
		
		if(((id == 44 || id == 45) && !AztecAI.Utok && !HintManager.instance.ShowHint(46)))
		{
			AztecAI.Utok = true;
			
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
		
		if((id == 47 && !AztecAI.Utok2 && !HintManager.instance.ShowHint(47)))
		{
			AztecAI.Utok2 = true;
			
			ciganskeKanoe = false;
			if(archerIsOnBoat)
			{
				archer.UpdateBoat(null);
			}
		}
	}

	protected override void DamageBoatOnMove()
	{
		if(archerIsOnBoat)
		{
			// A canoe carrying an archer never takes movement damage, even when a player paddles
			// beside a Kaput archer.
			return;
		}
		
		base.DamageBoatOnMove();
	}
}
