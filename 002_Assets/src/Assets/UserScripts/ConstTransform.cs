/*
 * Holds a Transform's position, rotation and scale at stored values, axis by axis, in each
 * LateUpdate. The serialized type mask picks which of nine axes are locked; position and rotation
 * use local or world space per isLocal, and scale is always local. Locked axes are copied from the
 * stored vectors into the transform, and unlocked axes are copied from the transform back into
 * storage, so the stored vectors end each frame equal to the applied pose. While isConst is off,
 * storage simply tracks the transform, so turning it on freezes the current pose.
 */
using UnityEngine;

sealed class ConstTransform : MonoBehaviour
{
		/// <summary>
		/// One bit per axis; each group value combines three bits, e.g. Position is 0x7.
		/// </summary>
		[System.Flags]
		internal enum Type
		{
				PositionX = 0x1,
				PositionY = 0x2,
				PositionZ = 0x4,

				RotationX = 0x8,
				RotationY = 0x10,
				RotationZ = 0x20,

				ScaleX = 0x40,
				ScaleY = 0x80,
				ScaleZ = 0x100,

				Position = PositionX | PositionY | PositionZ,
				Rotation = RotationX | RotationY | RotationZ,
				Scale = ScaleX | ScaleY | ScaleZ,
		}

		/// <summary>
		/// Tags a field with the enum type its int holds; the constructor keeps nothing, so the
		/// argument lives only in the attribute metadata.
		/// </summary>
		[System.AttributeUsage(System.AttributeTargets.Field)]
		private sealed class FlagsAttribute : System.Attribute
		{
				internal FlagsAttribute(System.Type enumType)
				{
				}
		}

		[SerializeField]
		private bool isConst;

		[SerializeField]
		private Vector3 position;
		[SerializeField]
		private Vector3 rotation;
		[SerializeField]
		private Vector3 scale;

		[SerializeField]
		private bool isLocal = true;

		[SerializeField]
		private bool isPlayingRemoveComponent = true;

		/// <summary>
		/// Defaults to all nine bits, 0x1FF, which locks every axis.
		/// </summary>
		[SerializeField, Flags(typeof(Type))]
		private int type = (int)(Type.Position | Type.Rotation | Type.Scale);


		/// <summary>
		/// In play mode the component removes itself unless isPlayingRemoveComponent is cleared, so
		/// the locking then runs only with that flag off.
		/// </summary>
		private void Awake()
		{
				if (Application.isPlaying && isPlayingRemoveComponent)
				{
						Destroy(this);
				}
		}


		/// <summary>
		/// LateUpdate runs after every Update, so values other scripts set this frame are
		/// overwritten.
		/// </summary>
		private void LateUpdate()
		{
				if (this.isConst)
				{
						if (this.isLocal)
						{
								// If any bit of the group is set, the group is at least partly
								// locked; otherwise the else branch copies the transform into
								// storage.
								if ((this.type & (int)Type.Position) > 0)
								{
										// All three bits set: the whole stored vector is assigned,
										// and only when it differs from the transform.
										if ((this.type & (int)Type.Position) == (int)Type.Position)
										{
												if (this.transform.localPosition != this.position)
												{
														this.transform.localPosition = this.position;
												}
										}
										else
										{
												// Partial lock, e.g. type 0x3 (X and Y) with
												// transform (5,6,7) and stored (1,2,9): the result
												// is (1,2,7), written to both the transform and
												// storage.
												var v = this.transform.localPosition;

												if ((this.type & (int)Type.PositionX) == (int)Type.PositionX && v.x != this.position.x)
												{
														v.x = this.position.x;
												}

												if ((this.type & (int)Type.PositionY) == (int)Type.PositionY && v.y != this.position.y)
												{
														v.y = this.position.y;
												}

												if ((this.type & (int)Type.PositionZ) == (int)Type.PositionZ && v.z != this.position.z)
												{
														v.z = this.position.z;
												}

												this.transform.localPosition = v;
												// Storing v makes the unlocked axes follow the
												// transform, so a later switch to a full lock starts
												// from the current values.
												this.position = v;
										}

								}
								else
								{
										position = this.transform.localPosition;
								}


								if ((this.type & (int)Type.Rotation) > 0)
								{
										if ((this.type & (int)Type.Rotation) == (int)Type.Rotation)
										{
												if (this.transform.localEulerAngles != this.rotation)
												{
														this.transform.localEulerAngles = this.rotation;
												}
										}
										else
										{
												// Per-axis locking edits Euler angles, so a locked
												// axis keeps its stored angle while the other two
												// come from the current rotation.
												var v = this.transform.localEulerAngles;

												if ((this.type & (int)Type.RotationX) == (int)Type.RotationX && v.x != this.rotation.x)
												{
														v.x = this.rotation.x;
												}

												if ((this.type & (int)Type.RotationY) == (int)Type.RotationY && v.y != this.rotation.y)
												{
														v.y = this.rotation.y;
												}

												if ((this.type & (int)Type.RotationZ) == (int)Type.RotationZ && v.z != this.rotation.z)
												{
														v.z = this.rotation.z;
												}

												this.transform.localEulerAngles = v;
												this.rotation = v;
										}
								}
								else
								{
										this.rotation = this.transform.localEulerAngles;
								}


								if ((this.type & (int)Type.Scale) > 0)
								{
										if ((this.type & (int)Type.Scale) == (int)Type.Scale)
										{
												if (this.transform.localScale != this.scale)
												{
														this.transform.localScale = this.scale;
												}
										}
										else
										{
												var v = this.transform.localScale;

												if ((this.type & (int)Type.ScaleX) == (int)Type.ScaleX && v.x != this.scale.x)
												{
														v.x = this.scale.x;
												}

												if ((this.type & (int)Type.ScaleY) == (int)Type.ScaleY && v.y != this.scale.y)
												{
														v.y = this.scale.y;
												}

												if ((this.type & (int)Type.ScaleZ) == (int)Type.ScaleZ && v.z != this.scale.z)
												{
														v.z = this.scale.z;
												}

												this.transform.localScale = v;
												this.scale = v;
										}
								}
								else
								{
										this.scale = this.transform.localScale;
								}

						}
						else
						{
								// World-space branch: the same steps as above, using position and
								// eulerAngles.
								if ((this.type & (int)Type.Position) > 0)
								{
										if ((this.type & (int)Type.Position) == (int)Type.Position)
										{
												if (this.transform.position != this.position)
												{
														this.transform.position = this.position;
												}
										}
										else
										{
												var v = this.transform.position;

												if ((this.type & (int)Type.PositionX) == (int)Type.PositionX && v.x != this.position.x)
												{
														v.x = this.position.x;
												}

												if ((this.type & (int)Type.PositionY) == (int)Type.PositionY && v.y != this.position.y)
												{
														v.y = this.position.y;
												}

												if ((this.type & (int)Type.PositionZ) == (int)Type.PositionZ && v.z != this.position.z)
												{
														v.z = this.position.z;
												}

												this.transform.position = v;
												this.position = v;
										}
								}
								else
								{
										this.position = this.transform.position;
								}


								if ((this.type & (int)Type.Rotation) > 0)
								{
										if ((this.type & (int)Type.Rotation) == (int)Type.Rotation)
										{
												if (this.transform.eulerAngles != this.rotation)
												{
														this.transform.eulerAngles = this.rotation;
												}
										}
										else
										{
												var v = this.transform.eulerAngles;

												if ((this.type & (int)Type.RotationX) == (int)Type.RotationX && v.x != this.rotation.x)
												{
														v.x = this.rotation.x;
												}

												if ((this.type & (int)Type.RotationY) == (int)Type.RotationY && v.y != this.rotation.y)
												{
														v.y = this.rotation.y;
												}

												if ((this.type & (int)Type.RotationZ) == (int)Type.RotationZ && v.z != this.rotation.z)
												{
														v.z = this.rotation.z;
												}

												this.transform.eulerAngles = v;
												this.rotation = v;
										}
								}
								else
								{
										this.rotation = this.transform.eulerAngles;
								}


								// Scale uses localScale in this branch too, because Transform has
								// no settable world scale.
								if ((this.type & (int)Type.Scale) > 0)
								{
										if ((this.type & (int)Type.Scale) == (int)Type.Scale)
										{
												if (this.transform.localScale != this.scale)
												{
														this.transform.localScale = this.scale;
												}
										}
										else
										{
												var v = this.transform.localScale;

												if ((this.type & (int)Type.ScaleX) == (int)Type.ScaleX && v.x != this.scale.x)
												{
														v.x = this.scale.x;
												}

												if ((this.type & (int)Type.ScaleY) == (int)Type.ScaleY && v.y != this.scale.y)
												{
														v.y = this.scale.y;
												}

												if ((this.type & (int)Type.ScaleZ) == (int)Type.ScaleZ && v.z != this.scale.z)
												{
														v.z = this.scale.z;
												}

												this.transform.localScale = v;
												this.scale = v;
										}
								}
								else
								{
										this.scale = this.transform.localScale;
								}
						}



				}
				else
				{
						// Captured in the space that isLocal selects; scale is local in both
						// cases.
						if (this.isLocal)
						{
								this.position = this.transform.localPosition;
								this.rotation = this.transform.localEulerAngles;
								this.scale = this.transform.localScale;
						}
						else
						{
								this.position = this.transform.position;
								this.rotation = this.transform.eulerAngles;
								this.scale = this.transform.localScale;
						}
				}
		}
}
