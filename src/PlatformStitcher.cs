/*
 * Joins adjacent platforms as they enter the trigger. A newly entered platform is compared with
 * the unstitched platforms already inside. A match must be within 0.1 in height, with a gap under
 * 0.05 between collider edges. When one matches, a pooled stitch is placed at the seam and
 * textured from the left platform, and the two touching end sections are hidden. Platforms leave
 * the list when they exit the trigger.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya 
{
	public class PlatformStitcher : View
	{
		private List<Platform> _unstitchedPlatformsInsideTrigger = new List<Platform>();
		
		[Inject]
		public IObjectPool<PlatformStitch> platformStitchPool { get; set; }
		
		private void OnTriggerEnter2D(Collider2D collider)
		{
			Platform platform = collider.GetComponent<Platform>();
			// Repeated enter events for a platform that is already listed are ignored.
			if (platform && !_unstitchedPlatformsInsideTrigger.Contains(platform))
			{
				if (CanStitchWithAnotherPlatform(platform))
				{
					Platform stitchablePlatform = GetStitchablePlatform(platform);
					StitchPlatformsTogether(stitchablePlatform, platform);
					// The partner drops out so it cannot be stitched again while inside. The
					// newcomer is still added and may pair with a later arrival.
					_unstitchedPlatformsInsideTrigger.Remove(stitchablePlatform);
				}
				_unstitchedPlatformsInsideTrigger.Add(platform);
			}
		}
		
		private void OnTriggerExit2D(Collider2D collider)
		{
			Platform platform = collider.GetComponent<Platform>();
			if (platform)
			{
				_unstitchedPlatformsInsideTrigger.Remove(platform);
			}
		}

		private bool CanStitchWithAnotherPlatform(Platform platform)
		{
			return GetStitchablePlatform(platform) != null;
		}

		private Platform GetStitchablePlatform(Platform platform)
		{
			foreach (Platform platformInsideTrigger in _unstitchedPlatformsInsideTrigger)
			{
				// Platforms destroyed while inside compare equal to null in Unity and are skipped.
				if (platformInsideTrigger == null)
				{
					continue;
				}
				float levelDifference = platformInsideTrigger.transform.position.y - platform.transform.position.y;
				// The gap is signed, so overlapping platforms give a negative gap and still match.
				if (Mathf.Abs(levelDifference) < 0.1f && GapBetweenPlatforms(platformInsideTrigger, platform) < 0.05f)
				{
					return platformInsideTrigger;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Edges are the transform x plus or minus half of BoxCollider2D size.x. For example,
		/// centres at 0 and 3 with widths 2 and 4 give edges at 1 and 1, so the gap is 0. Equal x
		/// values treat platformOne as the left platform.
		/// </summary>
		private float GapBetweenPlatforms(Platform platformOne, Platform platformTwo)
		{
			Platform leftPlatform, rightPlatform;
			if (platformOne.transform.position.x > platformTwo.transform.position.x)
			{
				leftPlatform = platformTwo;
				rightPlatform = platformOne;
			}
			else
			{
				leftPlatform = platformOne;
				rightPlatform = platformTwo;
			}
			
			float leftPlatformRightEdge = leftPlatform.transform.position.x + leftPlatform.GetComponent<BoxCollider2D>().size.x / 2.0f;
			float rightPlatformLeftEdge = rightPlatform.transform.position.x - rightPlatform.GetComponent<BoxCollider2D>().size.x / 2.0f;
			
			return rightPlatformLeftEdge - leftPlatformRightEdge;
		}
		
		private void StitchPlatformsTogether(Platform platformOne, Platform platformTwo)
		{
			Platform leftPlatform, rightPlatform;
			if (platformOne.transform.position.x > platformTwo.transform.position.x)
			{
				leftPlatform = platformTwo;
				rightPlatform = platformOne;
			}
			else
			{
				leftPlatform = platformOne;
				rightPlatform = platformTwo;
			}
			
			float leftPlatformRightEdge = leftPlatform.transform.position.x + leftPlatform.GetComponent<BoxCollider2D>().size.x / 2.0f;
			Vector2 position = new Vector2(leftPlatformRightEdge, leftPlatform.transform.position.y);
			// The stitch keeps its own z and is placed at the left platform's right edge and
			// height.
			GameObject stitchGo = platformStitchPool.GetReusable().gameObject;
			stitchGo.transform.position = new Vector3(position.x, position.y, stitchGo.transform.position.z);
			stitchGo.renderer.material.mainTexture = leftPlatform.TextureForStitching();
			
			// With both end sections hidden, the stitch alone covers the seam.
			leftPlatform.rightSection.renderer.enabled = false;
			rightPlatform.leftSection.renderer.enabled = false;
		}
	}
}
