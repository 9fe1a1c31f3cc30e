/*
 * Draws the attached collider's shape as an editor gizmo in gizmosColor, solid or wireframe per
 * isSolid, and removes itself on entering play mode. Either OnDrawGizmos or OnDrawGizmosSelected,
 * chosen by isSelectOnly, checks the enabled and active state and calls Draw. Draw sets the gizmo
 * matrix to the object's local-to-world transform and dispatches on the collider's exact type to a
 * shape-specific method.
 */
using UnityEngine;
using System;
public class ColliderGizmos : MonoBehaviour
{

		private new Material material;

		public bool isPreview = true;
		public bool isSelectOnly; 
		public bool isSolid = true;

		public Color gizmosColor = new Color(Color.green.r, Color.green.g, Color.green.b, 0.5f);

		private void Awake()
		{
				if (Application.isPlaying)
				{
						DestroyImmediate(this);
				}
		}

		private void OnDrawGizmos()
		{
				// isSelectOnly makes only one of the two gizmo callbacks draw, so the shape is
				// never drawn twice in one pass.
				if (!isPreview || this.isSelectOnly || !this.enabled || !this.gameObject.activeSelf || this.collider == null)
				{
						return;
				}
				Draw();
		}

		private void OnDrawGizmosSelected()
		{
				if (!isPreview || !this.isSelectOnly || !this.enabled || !this.gameObject.activeSelf || this.collider == null)
				{
						return;
				}
				Draw();

		}


		private void Draw()
		{
				Gizmos.matrix = this.transform.localToWorldMatrix;
				Gizmos.color = gizmosColor;

				// Exact type match: a collider of any other type, including a derived one, draws
				// nothing.
				var colliderType = this.collider.GetType();

				if (colliderType.Equals(typeof(MeshCollider)))
				{
						DrawMeshCollider();
				}
				else if (colliderType.Equals(typeof(BoxCollider)))
				{
						DrawBoxCollider();
				}
				else if (colliderType.Equals(typeof(SphereCollider)))
				{
						DrawSphereCollider();
				}
				else if (colliderType.Equals(typeof(CapsuleCollider)))
				{
						DrawCapsuleCollider();
				}

		}

		private void DrawBoxCollider()
		{
				var c = this.collider as BoxCollider;

				if (isSolid)
				{
						Gizmos.DrawCube(c.center, c.size);
				}
				else
				{
						Gizmos.DrawWireCube(c.center, c.size);
				}
		}

		private void DrawSphereCollider()
		{
				var c = this.collider as SphereCollider;
				if (isSolid)
				{
						Gizmos.DrawSphere(c.center, c.radius);
				}
				else
				{
						Gizmos.DrawWireSphere(c.center, c.radius);
				}
		}

		private void DrawCapsuleCollider()
		{
				var c = this.collider as CapsuleCollider;



				// For direction 1 (Y axis), height 2 and radius 0.5, m is 1, so the end spheres
				// sit 0.5 above and below center.
				var m = c.direction * c.height * 0.5f;
				var offset = new Vector3(0f, m - c.radius, 0f);

				var cubeSize = new Vector3(c.radius * 1.75f, c.height - c.radius * 2, c.radius * 0.75f);
				var r = Quaternion.Euler(new Vector3(0, 45, 0));

				// Four cubes, each turned 45 degrees about Y from the last (0, 45, 90, 135),
				// approximate the round body; position and scale are rebuilt from the matrix
				// columns so only the rotation changes.
				for (int i = 0, max = 4; i < max; i++)
				{
						if (isSolid)
						{
								Gizmos.DrawCube(c.center, cubeSize);
						}
						else
						{
								Gizmos.DrawWireCube(c.center, cubeSize);
						}

						Vector4 position = Gizmos.matrix.GetColumn(3);
						Quaternion rotation = Quaternion.LookRotation(Gizmos.matrix.GetColumn(2), Gizmos.matrix.GetColumn(1)) * r;
						Vector3 scale = new Vector3(Gizmos.matrix.GetColumn(0).magnitude, Gizmos.matrix.GetColumn(1).magnitude, Gizmos.matrix.GetColumn(2).magnitude);

						Gizmos.matrix = Matrix4x4.TRS((Vector3)position, rotation, scale);


				}

				// Restores the unrotated matrix so the end spheres are not turned.
				Gizmos.matrix = this.transform.localToWorldMatrix;

				if (isSolid)
				{
						Gizmos.DrawSphere(c.center + offset, c.radius);
						Gizmos.DrawSphere(c.center - offset, c.radius);
				}
				else
				{
						Gizmos.DrawWireSphere(c.center + offset, c.radius);
						Gizmos.DrawWireSphere(c.center - offset, c.radius);
				}
		}

		private void DrawMeshCollider()
		{
				var c = this.collider as MeshCollider;

				// The material is created once and reused; only its colour is refreshed on each
				// draw.
				if (this.material == null)
				{
						this.material = new Material(Shader.Find("Unlit/Transparent/Diffuse"));
				}
				this.material.SetColor("_Color", gizmosColor);


				// Drawn on layer 1; with isSolid off, nothing is drawn for a mesh collider.
				if (isSolid)
				{
						Graphics.DrawMesh(c.sharedMesh, this.transform.localToWorldMatrix, this.material, 1);
				}
		}





}
