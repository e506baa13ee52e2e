/*
 * Unless the hero is rolling, this command moves the scene's Firavunice to a height matching the
 * hero's floor and plays its animation. When the animation callback runs, it takes a KargaFlock
 * from the pool and places it ahead of the camera at Firavunice height.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class SpawnFiravuniceCommand: Command
{
    [Inject]
    public IObjectPool<KargaFlock> kargaFlockPool { get; set; }
    
    [Inject]
    public GameProgressData gameProgressData  { get; set; }
    
    /// <summary>
    /// Static cache shared by every execution; it is looked up again only while null.
    /// </summary>
    private static Firavunice _firavunice;
    
    public override void Execute ()
    {
        // A rolling hero skips the whole spawn, and the command finishes at once without
        // retaining.
        if (gameProgressData.hero.stateController.currentState.type == State.StateType.ROLL) {
            return;
        }
        
        if (_firavunice == null) {
            _firavunice = GameObject.FindObjectOfType<Firavunice>();    
        }
        
        Transform firavuniceParent = _firavunice.transform.parent;
        // Changes only the parent's y, keeping x and z; a hero at y 5 is on floor 2, which gives y
        // 4.87.
        firavuniceParent.position = new Vector3(firavuniceParent.position.x, GetFiravunicePositionYForFloor(GetHeroFloor()), firavuniceParent.position.z);
        
        // Keeps the command alive until the animation callback calls Release; without it the
        // command would finish before the flock spawns.
        Retain ();
        _firavunice.Animate ( () => {
			var kargaFlock = kargaFlockPool.GetReusable();
			// Places the flock two orthographic widths to the right of the camera and 0.4 above
			// the Firavunice, at z 0.
			kargaFlock.transform.position = new Vector3(Camera.main.transform.position.x + Utility.orthographicWidth * 2,
                _firavunice.transform.position.y + 0.4f, 0f);
            Release();

		});
    }
    
    private int GetHeroFloor() {
        // Floor bands: y below 4 is floor 1, 4 up to but not including 6 is floor 2, and 6 or more
        // is floor 3.
        if (gameProgressData.hero.transform.position.y < 4f) {
            return 1;
        }
        else if (gameProgressData.hero.transform.position.y >= 4f && gameProgressData.hero.transform.position.y < 6f) {
            return 2;
        }
        else {
            return 3;
        }
    }
    
    private float GetFiravunicePositionYForFloor(int floor) {
        if (floor == 1) {
            return 2.2251f;
        }
        else if (floor == 2) {
            return 4.87f;
        }
        else if (floor == 3) {
            return 7.3193f;
        }
        // Floor values other than 1, 2 or 3 fall through to 0.
        return 0f;
    }
}
}
