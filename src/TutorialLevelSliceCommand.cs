/*
 * Chooses and places the next level slice during the tutorial. The slice ID comes from the
 * tutorial manager's next tutorial type, and the slice is taken from a pool bound under that ID.
 * The slice is stored as the progress data's next slice and attached beside the last slice, and
 * then the tutorial starts. The manager is found once and cached statically; if none exists, ID
 * 110 is used and no tutorial is started.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
    public class TutorialLevelSliceCommand : Command {
        
        [Inject]
        public LevelSlice lastLevelSlice { get; set; }
        
        [Inject]
        public GameProgressData gameProgressData { get; set; }

        [Inject]
        public LevelChangedSignal levelChangedSignal { get; set; }

        [Inject]
        public SpawnFiravuniceSignal spawnFiravunSignal { get; set; }
        
        [Inject]
        public LevelSliceSettings levelSliceSettings { get; set; }      
        
        private static GameObject _bonusLevelPrefab;
        private static TutorialManager _manager;

        public override void Execute() {
            // 110 stays when no manager is found or the type matches no case. DoubleJump and
            // SwipeDown share 112.
            int id = 110;
            if(_manager == null) {
                _manager = GameObject.FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
            }
            
            if(_manager != null) {
                TutorialManager.TutorialType type = _manager.nextTutorialType;
                switch(type) {
                    case TutorialManager.TutorialType.Jump:
                        id = 111; 
                        break;
                    case TutorialManager.TutorialType.DoubleJump:
                    case TutorialManager.TutorialType.SwipeDown:
                        id = 112; 
                        break;
                    case TutorialManager.TutorialType.SwipeRight: 
                        id = 113; 
                        break;
                    case TutorialManager.TutorialType.KillEnemy: 
                        id = 114; 
                        break;
                    default:
                        break;
                }
            }
            
            // Each possible ID needs an IObjectPool<LevelSlice> binding under that name.
            GameObject newSliceObject = injectionBinder.GetInstance<IObjectPool<LevelSlice>>(id).GetReusable().gameObject; 
            gameProgressData.nextLevelSlice = newSliceObject;
            GenerateLevel(newSliceObject, gameProgressData.nextPlatformLevel);
            if(_manager != null) {
                _manager.StartTutorial();
            }
        }
        
        private void GenerateLevel(GameObject newSliceObject, Level level) {
            newSliceObject.GetComponent<LevelSlice>().level = level;
            // Gives the new slice the last slice's parent before it is positioned in world space.
            newSliceObject.transform.parent = lastLevelSlice.transform.parent;

            // The offset is the last collider's right edge relative to its transform plus the new
            // collider's distance from its left edge to its transform. For example, last centre 0,
            // size 20 and new centre 2, size 10 give 10 + (-2 + 5) = 13, so the two slices meet
            // edge to edge.
            float xDiff = lastLevelSlice.GetComponent<BoxCollider2D>().center.x 
                                     + lastLevelSlice.GetComponent<BoxCollider2D>().size.x / 2 
                                     + (-newSliceObject.GetComponent<BoxCollider2D>().center.x 
                                     + newSliceObject.GetComponent<BoxCollider2D>().size.x / 2);

            // Only x is shifted, so the new slice keeps the last slice's y and z.
            newSliceObject.transform.position = lastLevelSlice.transform.position + new Vector3(xDiff, 0f, 0f);
        }
    }
}
