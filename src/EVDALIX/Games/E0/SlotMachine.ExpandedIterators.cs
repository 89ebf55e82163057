/*
 * Hand-written coroutine state machines for the slot machine. UseTweenIterator moves or rotates an
 * object in fixed steps chosen by tween type, and CameraWorkIterator shakes the camera along z for
 * two seconds. Each stores its resume point in state: 0 runs setup, a positive value resumes the
 * step loop, and -1 ends it. A step yields a WaitForSeconds through current, so steps are at least
 * one frame apart and step counts, not durations, are fixed. Both read and change fields of the
 * owning SlotMachine.
 */
using EVDALIX;
using EVDALIX.Games;
using EVDALIX.Games.F0;
using EVDALIX.Net;
using EVDALIX.SoundEditor;
using EVDALIX.Tools;
using EVDALIX.UI;
using ITC;
using KND.KLP.Request;
using KND.KLP.Response;
using UnityEngine;

namespace EVDALIX.Games.E0
{
	public partial class SlotMachine : GameMain
	{
		private sealed partial class UseTweenIterator : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object>
		{
			/// <summary>
			/// Resumes at the step stored in state. It is set to -1 first, so a call after a finished
			/// or failing step returns false instead of repeating that step.
			/// </summary>
			public bool MoveNext()
			{
				uint a = (uint)this.state;
				this.state = -1;
				switch (a)
				{
				// Records the start position and per-axis distances once, then waits startDelay
				// before the first step.
				case 0u:
				{
					this.progress = 0f;
					this.startX = this.objMain.transform.localPosition.x;
					this.startY = this.objMain.transform.localPosition.y;
					this.startZ = this.objMain.transform.localPosition.z;
					// Whenever to is positive, one scalar target is used for all three axes.
					// Otherwise the block below takes the per-axis distances from toPos instead.
					this.distanceX = this.to - this.startX;
					this.distanceY = this.to - this.startY;
					this.distanceZ = this.to - this.startZ;
					this.speedScale = 0f;
					this.brake = 0f;
					if (this.to <= 0f)
					{
						this.distanceX = this.toPos.x - this.startX;
						this.distanceY = this.toPos.y - this.startY;
						this.distanceZ = this.toPos.z - this.startZ;
					}
					// Type 5 tweens the x Euler angle, so progress starts from the current rotation
					// rather than 0.
					if (this.type == 5)
					{
						this.progress = this.objMain.transform.localEulerAngles.x;
					}
					this.current = new WaitForSeconds(this.startDelay);
					this.state = 1;
					return true;
				}
				// Both resume points run the same step. State 1 follows the start delay and state
				// 2 follows each 0.01-second wait.
				case 1u:
				case 2u:
					// Type 0 slides along x only, by 0.08 of the distance per step. After 12 steps
					// progress is 0.96; the 13th step is clamped to 1 and ends the tween.
					if (this.type == 0)
					{
						this.progress += 0.08f;
						if (this.progress >= 1f)
						{
							this.progress = 1f;
						}
						this.objMain.transform.localPosition = new Vector3(this.startX + this.distanceX * this.progress, this.objMain.transform.localPosition.y, this.objMain.transform.localPosition.z);
						if (this.progress >= 1f)
						{
							return false;
						}
					}
					else
					{
						if (this.type == 1)
						{
							// remainingAfterLimit is the part of the 0..1 progress left after limite. Below
							// limite the wheel moves at the constant speeddata.
							this.remainingAfterLimit = 1f - this.owner.limite;
							this.stepSize = this.owner.speeddata;
							if (this.progress <= this.owner.limite)
							{
								this.stepSize = this.owner.speeddata;
								this.progress += this.stepSize;
							}
							else
							{
								// After limite, speedScale falls from 1 toward 0 as progress nears 1,
								// which scales the speed down. brake adds speeddata*breakValue on
								// every step. Example: with limite 0.6 and progress 0.8,
								// remainingAfterLimit is 0.4 and speedScale is 0.5.
								this.speedScale = 1f - (this.progress - this.owner.limite) / this.remainingAfterLimit;
								this.brake += this.owner.speeddata * this.owner.breakValue;
								this.stepSize = this.owner.speeddata * this.speedScale;
								this.progress += this.stepSize + this.brake;
							}
							// The spin ends here rather than at exactly 1, so the last position
							// uses the unclamped progress. The result sound, effect swap,
							// Result_Wheel_Play and the Wheel_ToCamera call three seconds later
							// then run once, and the iterator stops.
							if (this.progress >= 0.9998f)
							{
								SoundSystem instance = SingletonNetwork<SoundSystem>.Instance;
								UnityEngine.AudioClip bonuswheelResult = this.owner.bonuswheelResult;
								float timer = 0f;
								bool reservation = false;
								bool blowUp = false;
								bool cutSound = false;
								float playRate = 1f;
								float minDistance = 1f;
								instance.PlaySoundEFX(bonuswheelResult, timer, reservation, blowUp, cutSound, playRate, minDistance);
								this.objMain.transform.localPosition = new Vector3(this.startX + this.distanceX * this.progress, this.objMain.transform.localPosition.y, this.objMain.transform.localPosition.z);
								this.owner.wheelIdleEffect.SetActive(false);
								this.owner.wheelObjectMadeEffect.SetActive(true);
								this.owner.Invoke("Wheel_ToCamera", 3f);
								this.owner.Result_Wheel_Play();
								this.owner.useDebug = false;
								return false;
							}
							this.objMain.transform.localPosition = new Vector3(this.startX + this.distanceX * this.progress, this.objMain.transform.localPosition.y, this.objMain.transform.localPosition.z);
						}
						else
						{
							if (this.type == 2)
							{
								// Type 2 moves on all three axes in two half steps.
								this.progress += 0.5f;
								if (this.progress >= 1f)
								{
									this.progress = 1f;
								}
								this.objMain.transform.localPosition = new Vector3(this.startX + this.distanceX * this.progress, this.startY + this.distanceY * this.progress, this.startZ + this.distanceZ * this.progress);
								if (this.progress >= 1f)
								{
									return false;
								}
							}
							else
							{
								if (this.type == 3)
								{
									// Type 3 moves on all three axes in five steps of 0.2.
									this.progress += 0.2f;
									if (this.progress >= 1f)
									{
										this.progress = 1f;
									}
									this.objMain.transform.localPosition = new Vector3(this.startX + this.distanceX * this.progress, this.startY + this.distanceY * this.progress, this.startZ + this.distanceZ * this.progress);
									if (this.progress >= 1f)
									{
										// If the object did not end at local y 0, another type 3
										// tween is started on it through the owner. This iterator
										// ends either way.
										if (this.objMain.transform.localPosition.y != 0f)
										{
											LeanTweenType ease = LeanTweenType.notUsed;
											this.owner.StartCoroutine(this.owner.UseTween(3, 0f, this.objMain, 0f, 0.01f, Vector3.zero, ease));
										}
										return false;
									}
								}
								else
								{
									if (this.type == 5)
									{
										// Type 5 turns the x angle 10 degrees per step toward
										// toPos.x and snaps to it once within 5.5 degrees. That is
										// more than half a step, so the angle cannot keep stepping
										// past the target. Example: from 0 toward 35 it goes 10,
										// 20, 30, then snaps to 35 and ends.
										this.angleStep = 10f;
										if (this.progress > this.toPos.x)
										{
											this.angleStep = -10f;
										}
										this.progress += this.angleStep;
										if (Mathf.Abs(this.progress - this.toPos.x) <= 5.5f)
										{
											this.progress = this.toPos.x;
										}
										this.objMain.transform.localEulerAngles = new Vector3(this.progress, this.toPos.y, this.toPos.z);
										if (this.progress == this.toPos.x)
										{
											return false;
										}
									}
								}
							}
						}
					}
					// Reached by every step that has not finished. State 2 brings the next call
					// back to the step loop.
					this.current = new WaitForSeconds(0.01f);
					this.state = 2;
					return true;
				}
				return false;
			}

			[System.Diagnostics.DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[System.Diagnostics.DebuggerHidden]
			public void Reset()
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Shakes cameraMng along z for two seconds from the first step, then returns it to the z
		/// it had at that step.
		/// </summary>
		private sealed class CameraWorkIterator : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object>
		{
			/// <summary>
			/// Time.time at the first step. The shake lasts while less than 2 seconds have passed
			/// since then.
			/// </summary>
			internal float startTime;

			/// <summary>
			/// The camera's local z at the first step. Each shake offset is added to it, and it is
			/// restored at the end.
			/// </summary>
			internal float baseZ;

			internal float now;

			internal float offset;

			internal int state;

			internal object current;

			internal SlotMachine owner;

			object System.Collections.Generic.IEnumerator<object>.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object System.Collections.IEnumerator.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			public bool MoveNext()
			{
				uint a = (uint)this.state;
				this.state = -1;
				switch (a)
				{
				// Only the first call records the start. State 1 goes straight to the time check,
				// and any other state ends the iterator.
				case 0u:
					this.startTime = Time.time;
					this.baseZ = this.owner.cameraMng.transform.localPosition.z;
					break;
				case 1u:
					break;
				default:
					return false;
				}
				this.now = Time.time;
				// The owner's isQuake is true for the whole shake and false from the call that
				// ends it. The branch below follows that flag.
				if (this.now - this.startTime < 2f)
				{
					this.owner.isQuake = true;
				}
				else
				{
					this.owner.isQuake = false;
				}
				if (this.owner.isQuake)
				{
					// Each step picks a fresh offset within 0.1 of baseZ, so offsets do not build
					// up.
					this.offset = UnityEngine.Random.Range(-0.1f, 0.1f);
					this.owner.cameraMng.transform.localPosition = new Vector3(this.owner.cameraMng.transform.localPosition.x, this.owner.cameraMng.transform.localPosition.y, this.baseZ + this.offset);
				}
				else
				{
					this.owner.cameraMng.transform.localPosition = new Vector3(this.owner.cameraMng.transform.localPosition.x, this.owner.cameraMng.transform.localPosition.y, this.baseZ);
					return false;
				}
				this.current = new WaitForSeconds(0.01f);
				this.state = 1;
				return true;
			}

			[System.Diagnostics.DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[System.Diagnostics.DebuggerHidden]
			public void Reset()
			{
				throw new System.NotSupportedException();
			}
		}
	}
}
