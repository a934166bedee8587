/*
 * Drives the in-level scene objects that sit alongside networked items: projectiles and mines,
 * destructible scenery, pickups, radar hide zones and a world-load signal. Bullet views move
 * themselves on a 0.02 s repeating tick. When their life runs out or they hit something, they ask
 * for an explosion through the local avatar or, for AI casters, through a CreateExplosion request.
 * DestructibleEnv objects register in a shared grid pool on Start and switch themselves off, after
 * which DestructibleEnvPoolObj turns whole grid cells on and off around the local player. That
 * pool also measures frame rate, hides the scenery while the game runs slowly and brings it back,
 * thinned, once the frame rate recovers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Core;
using Utils;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;

namespace LevelObjects
{

    /// <summary>
    /// Scene view for a bullet item. Type 1 flies forward and explodes on contact. Type 2 is a mine
    /// that stays at its spawn point, blinks, and reacts only to items of another team. Both types
    /// request an explosion when their life_time runs out.
    /// </summary>
    public class Bullet : ItemView
    {
        /// <summary>
        /// Effect spawned flat on the ground when the item detaches.
        /// </summary>
        public Transform m_explosionEffect;
        /// <summary>
        /// Effect spawned near the contact point when a type 1 bullet hits an item view.
        /// </summary>
        public Transform m_hitExplosionEffect;
        /// <summary>
        /// Child object toggled on and off by AnimateMine to make a mine blink.
        /// </summary>
        public Transform m_mineBipBipView;

        Vector3 m_vOldPos;
        /// <summary>
        /// Set once an explosion request has been sent or the item has detached; it stops the
        /// movement tick and blocks a second request.
        /// </summary>
        bool m_bExplosion;

        /// <summary>
        /// Reset on every pool wake; lifetime is measured from m_fStartTime, and mines are pinned
        /// back to m_vStartPos.
        /// </summary>
        float m_fStartTime;
        Vector3 m_vStartPos;

        AudioSource m_audio;

        /// <summary>
        /// Time of the previous tick, so each step moves by the time that actually elapsed rather
        /// than the nominal 0.02 s interval.
        /// </summary>
        float m_fOldUpdateTime;

        /// <summary>
        /// Pool component whose onAwake event re-initialises the bullet each time the pooled object
        /// is reused.
        /// </summary>
        ObjectInPool m_objectInPool;

        /// <summary>
        /// True for bullet_type_id 2, the mine type; false while no bullet item is attached.
        /// </summary>
        public bool IsMine
        {
            get
            {
                if (ItemBullet == null) return false;
                return ItemBullet.DbRecord.bullet_type_id.Value == 2;
            }
        }

        public MMO.Client.Unity.Items.Bullet ItemBullet
        {
            get
            {
                // Null when the attached item is not a bullet item.
                return Item as MMO.Client.Unity.Items.Bullet;
            }
        }

        public override float DestroyDelay
        {
            get
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Subscribes to pool wake events, then starts the movement tick; OnAwakeFromPool repeats
        /// the same reset for each later reuse.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            m_objectInPool = GetComponent<ObjectInPool>();
            m_objectInPool.onAwake += OnAwakeFromPool;

            m_bExplosion = false;
            m_fStartTime = Time.time;
            m_vStartPos = transform.position;


            m_fOldUpdateTime = Time.time;
            InvokeRepeating("OnUpdateBullet", 0.02f, 0.02f);
        }

        /// <summary>
        /// Unsubscribes from the pool before the base teardown runs, so a finished view gets no
        /// more wake callbacks.
        /// </summary>
        protected override void OnEnd()
        {
            m_objectInPool.onAwake -= OnAwakeFromPool;
            base.OnEnd();
        }

        /// <summary>
        /// Called with true when the pooled object is taken out and false when it is put back. On
        /// wake it clears the explosion flag, restarts the clock and start position, zeroes
        /// leftover rigidbody motion and restarts the tick. On sleep it cancels the tick so a
        /// parked bullet stops moving.
        /// </summary>
        protected void OnAwakeFromPool(bool bAwake)
        {
            if (bAwake)
            {
                m_bExplosion = false;
                m_fStartTime = Time.time;
                m_vStartPos = transform.position;

                Rigidbody rigidbody = GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbody.angularVelocity = Vector3.zero;
                    rigidbody.velocity = Vector3.zero;
                }

                m_fOldUpdateTime = Time.time;
                InvokeRepeating("OnUpdateBullet", 0.02f, 0.02f);
            }
            else
            {
                CancelInvoke("OnUpdateBullet");
            }
        }

        /// <summary>
        /// Requests the explosion at the current position with bSafely set to true.
        /// </summary>
        public void Disarm()
        { 
            Explosion(transform.position, true);
        }

        /// <summary>
        /// Runs every 0.02 s. It returns early until a bullet record and a local player exist, and
        /// does nothing once m_bExplosion is set.
        /// </summary>
        void OnUpdateBullet()
        {
            if(m_bExplosion) return;
            if (ItemBullet == null) return;
            if (ItemBullet.DbRecord == null) return;

            if (Game.Instance.Rules.LocalPlayer == null) return;

            // Elapsed time since the previous tick; for example, speed 20 with a 0.025 s gap moves
            // the bullet 0.5 units.
            float fTimeDif = Time.time - m_fOldUpdateTime;

            // While the bullet is younger than life_time seconds it moves forward. Once its age
            // reaches life_time it asks for an explosion; if no request could be sent, the flag
            // stays clear and later ticks ask again.
            if (Time.time - m_fStartTime < ItemBullet.DbRecord.life_time.Value)
            {
                if (!m_bExplosion)
                {
                    transform.position += transform.forward * ItemBullet.DbRecord.speed.Value *  fTimeDif;
                }
            }
            else
            {
                Explosion(transform.position);
            }

            if (ItemBullet != null)
            {
                // Mines are hidden from a local player on another team. Any forward step taken
                // above is undone by snapping back to the start position, so the mine stays where
                // it was placed.
                if (ItemBullet.DbRecord.bullet_type_id.Value == 2)
                {
                    if (Game.Instance.Rules.LocalPlayer.Item.Team != Item.Team)
                    {
                        gameObject.SetActive(false);
                       
                    }

                    transform.position = m_vStartPos;                  
                }
            
               
            }


            m_fOldUpdateTime = Time.time;
        }


        /// <summary>
        /// Hooks item events, turns the view to the item's heading and starts type-specific
        /// effects. Item.Rotation is in radians and 57.29578 is 180/π, so 1.5708 becomes 90 degrees
        /// about Y.
        /// </summary>
        protected override void OnAttachItem()
        {
            Item.Moved += Item_Moved;
            Item.LookingTo += Item_LookingTo;

            transform.rotation = Quaternion.Euler(0, Item.Rotation * 57.29578f, 0);

            if (ItemBullet.DbRecord.bullet_type_id.Value == 2)
            {
                // The blink coroutine keeps running for as long as this view stays active.
                StartCoroutine(AnimateMine());
            }


            m_audio = GetComponent<AudioSource>();
            if (m_audio != null)
            {
                m_audio.Play();
            }

            // If the caster's scene object has a ForeignPlayer, that player plays its shooting
            // animation for this bullet; the caster's UserData is expected to be an ItemUserData.
            if (ItemBullet.Caster != null)
            {
                ItemUserData userData = ItemBullet.Caster.UserData as ItemUserData;
                if (userData.m_unityObject != null)
                {
                    ForeignPlayer foreignItem = userData.m_unityObject.GetComponent<ForeignPlayer>();
                    if (foreignItem != null)
                    {
                        foreignItem.AnimateShoot(this);
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks item events and leaves an explosion mark just above the ground: y 0.1, turned 90
        /// degrees on X so it lies flat, living 7 s. It then sets m_bExplosion so the tick and
        /// Explosion stop acting.
        /// </summary>
        protected override void OnDetachItem()
        {
            base.OnDetachItem();

            Item.Moved -= Item_Moved;
            Item.LookingTo -= Item_LookingTo;

            Factory.Instance.SpawnEffect(m_explosionEffect,
                new Vector3(transform.position.x, 0.1f, transform.position.z),
                Quaternion.Euler(90, 0, 0), 7.0f);


            m_bExplosion = true;
        }

        /// <summary>
        /// Type 1 bullets explode at the first contact point on any collision except one with their
        /// own caster. Type 2 mines explode in place only when touched by an item of another team.
        /// Other types ignore collisions.
        /// </summary>
        protected override void OnCollision(Collision col)
        {
            if (Item == null) return;

            if (ItemBullet.DbRecord.bullet_type_id.Value == 1)
            {
                // The collider may sit on a child object, so the parent is checked for the
                // ItemView as well.
                ItemView item = col.collider.GetComponent<ItemView>();
                if (item == null && col.collider.gameObject.transform.parent != null)
                {
                    item = col.collider.gameObject.transform.parent.GetComponent<ItemView>();
                }
                if (item != null)
                {
                    if (item.Item.Id == ItemBullet.Caster.Id)
                    {
                        return;
                    }
                }

                if (item != null)
                {
                    // The hit effect is placed one unit back along the horizontal reverse of the
                    // flight direction and faces that way, so it appears on the side the bullet
                    // came from.
                    Vector3 vDir = -transform.forward;
                    vDir.y = 0;
                    vDir.Normalize();

                    if (m_hitExplosionEffect != null)
                    {
                        Factory.Instance.SpawnEffect(m_hitExplosionEffect,
                            col.contacts[0].point + vDir, Quaternion.LookRotation(vDir), 5.0f);
                    }
                }

                // Non-item colliders such as walls also trigger the explosion; only the hit effect
                // needs an item view.
                Explosion(col.contacts[0].point);
            }
            else if (ItemBullet.DbRecord.bullet_type_id.Value == 2)
            {
                ItemView item = col.collider.GetComponent<ItemView>();
                if (item == null && col.collider.transform.parent != null)
                {
                    item = col.collider.transform.parent.GetComponent<ItemView>();
                }
                if (item != null)
                {
                    if (item.Item.Team != ItemBullet.Team)
                    {
                        Explosion(transform.position);
                    }
                }
              
            }
           
        }
        
        /// <summary>
        /// Waits one frame, then flips the blink child's active state every 0.4 s, giving a 0.8 s
        /// on/off cycle.
        /// </summary>
        IEnumerator AnimateMine()
        {
            yield return null;

            while (true)
            {
                yield return new WaitForSeconds(0.4f);

                m_mineBipBipView.gameObject.SetActive(!m_mineBipBipView.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Sends at most one explosion request per activation. When the item reports IsMine, the
        /// request goes through the local avatar. Otherwise, for an AI caster, a CreateExplosion
        /// request is sent on the caster's behalf. If neither applies, nothing is sent and the flag
        /// stays clear, so a later tick or collision can try again.
        /// </summary>
        void Explosion(Vector3 vPos, bool bSafely = false)
        {

            if (!m_bExplosion)
            {
                if (Item != null && Item.IsMine)
                {
                    Game.Instance.NetGame.Avatar.TryCreateExplosion(vPos, Item.Id, bSafely);
                    m_bExplosion = true;
                }
            }

            if (!m_bExplosion)
            {
                if (Item != null)
                {
                    MMO.Client.Unity.Items.Bullet castedItem = ItemBullet;

                    if (castedItem != null)
                    {
                        if (castedItem.Caster.IsAi)
                        {
                            CreateExplosion.SendRequest(castedItem.Caster.Game,
                                castedItem.Caster, vPos, Item.Id, bSafely);
                            m_bExplosion = true;
                        }
                    }
                }
            }

        }

        void Item_Moved(MMO.Client.Unity.Item item, MMO.Common.NetData.ItemMoved moved)
        {
            m_vOldPos = transform.position;
        }

        void Item_LookingTo(MMO.Client.Unity.Item item, Vector3 point)
        {
        }

    }

  
    /// <summary>
    /// Destructible scenery piece. It hands itself to the game's grid pool at Start and switches
    /// itself off, and the pool then activates it when its cell is near the local player. Its move
    /// mode picks an idle animation, and a Player-tagged collider touching it can destroy it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class DestructibleEnv : MonoBehaviour
    {
        public MoveMode m_eMoveMode;

        /// <summary>
        /// Used only by RANDOM_WALK. m_fSpeed is the distance moved per 0.07 s step, and
        /// m_fMoveDist is the largest x or z offset from the start before the object turns back.
        /// </summary>
        public float m_fSpeed;
        public float m_fMoveDist;

        public Transform m_deathEffect;

        /// <summary>
        /// Grid cell index set by the pool's Add and used again by Remove to find the owning cell.
        /// </summary>
        public int CellPosX
        {
            get; private set;
        }

        public int CellPosY
        {
            get; private set;
        }

        /// <summary>
        /// When set, the rigidbody is put to sleep each time the object is enabled.
        /// </summary>
        public bool m_bRest;

        /// <summary>
        /// Stops several trigger hits from being handled while a destroy is pending.
        /// </summary>
        bool m_isDestroying;

        void Start()
        {
            // Registration happens before the object is hidden; from here on the pool decides when
            // it is active.
            Game.Instance.DestructibleEnvPool.Add(this);
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // Skips unregistering when the game reports the pool as already released.
            if (!Core.Game.Instance.DestructibleEnvPoolObjReleased)
            {
                Core.Game.Instance.DestructibleEnvPool.Remove(this);
            }
        }

        public void SetCellPos(int x, int y)
        {
            CellPosX = x;
            CellPosY = y;
        }

        /// <summary>
        /// Runs on every activation by the pool. Unity stops a component's coroutines when its
        /// GameObject is deactivated, so each mode's coroutine is restarted here from the current
        /// position.
        /// </summary>
        void OnEnable()
        {
            m_isDestroying = false;
            if (m_bRest)
            {
                // rigidBodu sleeep
                GetComponent<Rigidbody>().Sleep();
            }

            if (m_eMoveMode == MoveMode.RANDOM_WALK)
            {
                StartCoroutine(AnimateRandomWalk());
            }

            if (m_eMoveMode == MoveMode.TREE)
            {
                StartCoroutine(AnimateRandomTree());
            }

            if (m_eMoveMode == MoveMode.TRASH)
            {
                GetComponent<Rigidbody>().Sleep();
            }

            if (m_eMoveMode == MoveMode.WATER_TOWER)
            {
                StartCoroutine(AnimateWaterTower());
            }
        }

        /// <summary>
        /// Checks every 0.2 s. Once the tower has dropped below a height of 4.5 units, it spawns
        /// its death effect and is destroyed.
        /// </summary>
        IEnumerator AnimateWaterTower()
        {
            yield return null;
            while (true)
            {
                yield return new WaitForSeconds(0.2f);

                if (transform.position.y < 4.5f)
                {
                    // spawn effect
                    Factory.Instance.SpawnEffect(m_deathEffect, transform.position,
                        transform.rotation, 8.0f);

                    EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
                }
            }
        }

        /// <summary>
        /// Records the upright position and orientation, then checks at a random 0.3–0.5 s
        /// interval, which spreads the checks of many trees across frames. A tree pushed more than
        /// 4 units on x or z, or tilted past 45 degrees, spawns its effect and is destroyed.
        /// </summary>
        IEnumerator AnimateRandomTree()
        {
            Vector3 vStartPos = transform.position;
            Vector3 vStartUp = transform.up;

            GetComponent<Rigidbody>().Sleep();

            float fTimeDelay = Random.Range(0.3f, 0.5f);

            yield return null;

            while (true)
            {
                yield return new WaitForSeconds(fTimeDelay);

                float fAnglDif = Vector3.Angle(vStartUp, transform.up);

                if (Mathf.Abs(vStartPos.x - transform.position.x) > 4.0f ||
                   (Mathf.Abs(vStartPos.z - transform.position.z) > 4.0f) ||
                   fAnglDif > 45.0f)
                {
                    // spawn effect
                    Factory.Instance.SpawnEffect(m_deathEffect, transform.position,
                        transform.rotation, 5.0f);

                    EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
                    break;
                }

            }

        }

        /// <summary>
        /// Walks in a random horizontal direction, one step of m_fSpeed every 0.07 s; with m_fSpeed
        /// 0.1 that is about 1.4 units per second. The object turns to face opposite its direction
        /// of travel.
        /// </summary>
        IEnumerator AnimateRandomWalk()
        {
            Vector3 vStartPos = transform.position;


            Vector3 vDir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
            vDir.Normalize();

            transform.rotation = Quaternion.LookRotation(-vDir);

            float fOldDirChangeTime = Time.time;

            yield return null;

            while (true)
            {
                yield return new WaitForSeconds(0.07f);

                transform.position = transform.position + vDir * m_fSpeed;

                // Direction checks run only when more than 0.5 s have passed since the last
                // change.
                if (Time.time - fOldDirChangeTime > 0.5f)
                {
                    // Beyond m_fMoveDist from the start on x or z, it pauses 2, 3 or 4 s (the
                    // integer Random.Range excludes 5) and then walks back the way it came.
                    if (Mathf.Abs(transform.position.x - vStartPos.x) > m_fMoveDist ||
                        Mathf.Abs(transform.position.z - vStartPos.z) > m_fMoveDist)
                    {
                        yield return new WaitForSeconds(Random.Range(2, 5));

                        vDir = -vDir;
                        transform.rotation = Quaternion.LookRotation(-vDir);

                        fOldDirChangeTime = Time.time;
                    }

                    // Independently, a 3 in 100 chance per step pauses the walk for 1–3 s and then
                    // picks a new random direction.
                    if (Random.Range(0, 100) < 3)
                    {
                        yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));

                        vDir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
                        vDir.Normalize();
                        transform.rotation = Quaternion.LookRotation(-vDir);

                        fOldDirChangeTime = Time.time;
                    }
                }
            }
        }

        /// <summary>
        /// Only Player-tagged colliders matter. TRASH objects set the destroying flag; with a death
        /// effect they are swapped for it at once, and without one they stay for 20 s before
        /// removal. Other modes are destroyed only when they have a death effect.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            if (m_isDestroying) return;

            if (col.gameObject.tag == "Player")
            {
                if (m_eMoveMode == MoveMode.TRASH)
                {
                    m_isDestroying = true;

                    if (m_deathEffect != null)
                    {
                        ObjectInPool spawnedEffect = Factory.Instance.SpawnEffect(m_deathEffect, transform.position,
                            transform.rotation, 10.0f);

                        // The spawned effect must carry a Rigidbody; it is put to sleep with zero
                        // velocity so the replacement starts at rest.
                        Rigidbody rigidbody = spawnedEffect.GetComponent<Rigidbody>();

                        rigidbody.Sleep();
                        rigidbody.velocity = Vector3.zero;
                        
                        EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
                    }
                    else
                    {
                        // remove from scene
                        EntryPoint.AppEntry.DestroyGameObject(gameObject, 20.0f);
                    }

                }
                else
                {
                    if (m_deathEffect != null)
                    {
                        m_isDestroying = true;
                        // spawn effect
                        Factory.Instance.SpawnEffect(m_deathEffect, transform.position,
                            transform.rotation, 5.0f);

                        EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
                    }

                }


            }
        }

      

    }

    /// <summary>
    /// Spatial pool for DestructibleEnv objects. Objects are bucketed into 10×10-unit cells of a
    /// 100×100 grid, and a 0.3 s job enables the cells within four cells of the local player while
    /// disabling those that left that window. Update measures frame rate every 0.5 s; on a low
    /// reading it stops the job and hides every cell, then restores scenery after a cooldown. This
    /// work happens only while GameSettings.AdditionalEnviromentIsOn is set.
    /// </summary>
    public class DestructibleEnvPoolObj : MonoBehaviour
    {
        enum LagLevel : byte
        {
            Good = 0,
            Okay = 1,
            Bad = 2,
        };

        /// <summary>
        /// One grid bucket. m_bIsActive marks it as already listed in m_arActiveCells, so each cell
        /// is listed once.
        /// </summary>
        protected class Cell
        {
            public int x;
            public int y;
            public List<DestructibleEnv> m_arObjects;
            public bool m_bIsActive;
        };

        /// <summary>
        /// The setter only raises the level, so once the game has dropped to Okay or Bad it stays
        /// there for the life of this pool.
        /// </summary>
        LagLevel CurrentLagLevel
        {
            get { return m_lagLevel; }
            set { if (m_lagLevel < value) m_lagLevel = value; }
        }
        /// <summary>
        /// Thinning factor: at Good every cell in range is enabled, at Okay every second one and at
        /// Bad every third one, counted in list order.
        /// </summary>
        int EnableStep
        {
            get
            {
                if (CurrentLagLevel == LagLevel.Okay) return 2;
                else if (CurrentLagLevel == LagLevel.Bad) return 3;
                return 1;
            }
        }

	    private LagLevel        m_lagLevel      = LagLevel.Good;
	    private float           m_accum         = 0;    // FPS accumulated over the interval
	    private int             m_frames        = 0;    // Frames drawn over the interval
	    private float           m_timeleft;             // Left time for current interval
	    /// <summary>
	    /// Set while scenery is hidden because of lag. It stops UpdateCellsJob and keeps repeated
	    /// low readings from calling DisableAll again.
	    /// </summary>
	    private bool            m_wasLag        = false;
	    /// <summary>
	    /// Number of 0.5 s intervals that must pass after the last slow one before scenery is
	    /// restored.
	    /// </summary>
	    private int             m_wasLagCooldown;

	    /// <summary>
	    /// Indexed by [x / 10, z / 10]; Add expects positions whose cell index falls within 0–99,
	    /// and cells are created on demand.
	    /// </summary>
	    Cell [,] m_arAllDestructible = new Cell [100, 100] ;
	    /// <summary>
	    /// Every cell that has ever received an object, each listed once.
	    /// </summary>
	    List<Cell> m_arActiveCells = new List<Cell>() ;
	    /// <summary>
	    /// Cells enabled by the last UpdateCells or RestoreEnviroment pass; the next UpdateCells
	    /// checks these for disabling.
	    /// </summary>
	    List<Cell> m_arCurrFrameActiveCells = new List<Cell>();

        /// <summary>
        /// Number of initial frames CheckFrameRate ignores.
        /// </summary>
        private int m_skipFrames = 10;
        private int m_wasLagCooldownValue = 10;


        /// <summary>
        /// Cell edge length in world units; iCameraSize is the half-width, in cells, of the window
        /// kept enabled around the player.
        /// </summary>
        static readonly int iCellSize = 10;
        static readonly int iCameraSize = 5;


        public static readonly float s_updateInterval = 0.5f;

        /// <summary>
        /// Example: an object at x 37.8, z 125.2 truncates to 37 and 125 and lands in cell (3, 12).
        /// The cell and its list are created when missing, and a new cell joins m_arActiveCells
        /// once. The cell index is stored on the object for Remove.
        /// </summary>
        public void Add(DestructibleEnv env)
        {
            int currX = (int)(env.transform.position.x) / iCellSize;
            int currY = (int)(env.transform.position.z) / iCellSize;

            Cell cell;
            if (m_arAllDestructible[currX,currY] == null)
            {
                cell = new Cell();

                m_arAllDestructible[currX,currY] = cell;
                cell.x = currX;
                cell.y = currY;

            }
            else
            {
                cell = m_arAllDestructible[currX,currY];
            }


            if (cell.m_arObjects == null) 
            {
                cell.m_arObjects = new List<DestructibleEnv>();
            }

            if (!cell.m_bIsActive)
            {
                m_arActiveCells.Add(cell);
                cell.m_bIsActive = true;
            }


            m_arAllDestructible[currX,currY].m_arObjects.Add(env);


            env.SetCellPos(currX, currY);
        }

        /// <summary>
        /// Removes the object from the cell recorded by SetCellPos; any exception is swallowed and
        /// logged only in the editor.
        /// </summary>
        public void Remove(DestructibleEnv env)
        {
            try
            {
                m_arAllDestructible[env.CellPosX,env.CellPosY].m_arObjects.Remove(env);
            }
            catch(System.Exception e)
            {
                if (Application.isEditor)
                {
                        Debug.Log(e.ToString());
                }
            }
        }


        /// <summary>
        /// Subscribes to the setting before the early return, so turning the setting on later still
        /// starts UpdateCellsJob. Coroutines are started by name so that StopCoroutine with the
        /// same name can end them.
        /// </summary>
        void Start()
        {
            m_timeleft =  s_updateInterval;

            Core.GameSettings.onAdditionalEnviromentChanged += OnAdditionalEnviromentChanged;

            if (!GameSettings.AdditionalEnviromentIsOn) return;

            StartCoroutine("UpdateCellsJob");
        }

        void Update()
        {
            CheckFrameRate();
        }

        //FRAMERATE
        void CheckFrameRate()
        {
            // Samples every frame and evaluates once per s_updateInterval seconds.
            if (!GameSettings.AdditionalEnviromentIsOn) return;

            // For skip first frames.
            if (m_skipFrames > 0)
            {
                m_skipFrames--;
                return;
            }


            // Each frame adds its instantaneous fps; for example, 15 frames of 1/30 s give m_accum
            // 450 and m_frames 15, an average of 30.
            m_timeleft -= Time.deltaTime;
            m_accum += Time.timeScale/Time.deltaTime;
            ++m_frames;

            if (m_timeleft <= 0.0)
            {
                float fps = m_accum/m_frames;

                // Below 10 fps the lag level rises to Okay, and below 5 to Bad. The first slow
                // interval stops both coroutines and hides all cells, and every slow interval
                // resets the cooldown to 10.
                if (fps < 10.0f)
                {
                    CurrentLagLevel = LagLevel.Okay;
                    if (fps < 5.0f)
                    {
                        CurrentLagLevel = LagLevel.Bad;
                    }


                    if (!m_wasLag)
                    {
                        StopCoroutine("RestoreEnviroment");
                        StopCoroutine("UpdateCellsJob");
                        DisableAll();
                        m_wasLag = true;
                    }
                    m_wasLagCooldown = m_wasLagCooldownValue;
                }
                else if(m_wasLag && (m_wasLagCooldown <= 0))
                {
                    // Restoring needs ten intervals of at least 10 fps after the last slow one.
                    // The slow interval sets the cooldown to 10 and decrements it to 9; nine good
                    // intervals bring it to 0, and the tenth triggers, about 5 s in all.
                    StartCoroutine("RestoreEnviroment");
                    m_wasLag = false;
                    
                }

                if (m_wasLagCooldown > 0)
                {
                    m_wasLagCooldown--;
                }

                // Starts the next 0.5 s window from zero.
                m_timeleft = s_updateInterval;
                m_accum = 0f;
                m_frames = 0;
            }

        }

        /// <summary>
        /// Re-enables scenery in a ring around the player over three frames, one band per frame,
        /// thinned by EnableStep. The bands are: cells at lower x (x diff −9 to −5, |z diff| below
        /// 10); cells with |x diff| below 5 and |z diff| 6 to 9; and cells at higher x (x diff 5 to
        /// 9). Enabled cells are added to m_arCurrFrameActiveCells.
        /// </summary>
        IEnumerator RestoreEnviroment()
        {
            if (!GameSettings.AdditionalEnviromentIsOn) yield break;
            Debug.Log("Restore enviroment");

            int step = EnableStep;
            int currentStep = 0;

            // Requires a local player; its cell is found the same way as in Add.
            Vector3 vLpPos = Game.Instance.Rules.LocalPlayer.transform.position;

            int xCell = (int)vLpPos.x / iCellSize;
            int yCell = (int)(vLpPos.z) / iCellSize;

            foreach (Cell it in m_arActiveCells)
            {
                int xdiff = it.x - xCell;
                int ydiff = it.y - yCell;

                if (xdiff > 0) continue;

                xdiff = xdiff > 0 ? xdiff : -xdiff;
                ydiff = ydiff > 0 ? ydiff : -ydiff;

                if (xdiff >= iCameraSize && xdiff < 2 * iCameraSize && ydiff < 2 * iCameraSize)
                {

                    if (currentStep % step == 0)
                    {
                        EnabledCell(it, true);
                        m_arCurrFrameActiveCells.Add(it);
                    }
                    currentStep++;

                }
            }
            yield return null;



            currentStep = 0;
            foreach (Cell it in m_arActiveCells)
            {
                int xdiff = it.x - xCell;
                int ydiff = it.y - yCell;

                xdiff = xdiff > 0 ? xdiff : -xdiff;
                ydiff = ydiff > 0 ? ydiff : -ydiff;

                if (xdiff < iCameraSize && ydiff > iCameraSize && ydiff < 2 * iCameraSize)
                {
                    if (currentStep % step == 0)
                    {
                        EnabledCell(it, true);
                        m_arCurrFrameActiveCells.Add(it);
                    }
                    currentStep++;
                }

            }
            yield return null;

            currentStep = 0;
            foreach (Cell it in m_arActiveCells)
            {
                int xdiff = it.x - xCell;
                int ydiff = it.y - yCell;

                if (xdiff < 0) continue;

                xdiff = xdiff > 0 ? xdiff : -xdiff;
                ydiff = ydiff > 0 ? ydiff : -ydiff;
                if (xdiff >= iCameraSize && xdiff < 2 * iCameraSize && ydiff < 2 * iCameraSize)
                {
                    if (currentStep % step == 0)
                    {

                        EnabledCell(it, true);
                        m_arCurrFrameActiveCells.Add(it);
                    }
                    currentStep++;
                }

            }

            yield return null;

            
            // After the three bands it waits until the player is more than 50 units (5 cells × 10)
            // from where restoring began, then restarts UpdateCellsJob through
            // OnAdditionalEnviromentChanged. That job then disables any restored cell five or more
            // cells from the player's new position.
            Vector3 startPosition = vLpPos;
            float restartDistance = iCameraSize * iCellSize;



            while (true)
            {
                Vector3 currentPosition = Game.Instance.Rules.LocalPlayer.transform.position;
                if (Vector3.Distance(startPosition, currentPosition) > restartDistance)
                {
                    OnAdditionalEnviromentChanged(GameSettings.AdditionalEnviromentIsOn);
                    yield break;
                }
                
                
                yield return null;
            }

            
        }
        void OnDestroy()
        {
            // Unsubscribes from the static settings event so it no longer calls into this
            // destroyed pool.
            Core.GameSettings.onAdditionalEnviromentChanged -= OnAdditionalEnviromentChanged;
        }

        /// <summary>
        /// Stops the job first and restarts it only when the setting is on, so just one copy runs.
        /// Turning the setting off hides all cells.
        /// </summary>
        void OnAdditionalEnviromentChanged(bool value)
        {
            StopCoroutine("UpdateCellsJob");
            if (value)
            {
                StartCoroutine("UpdateCellsJob");
            }
           else
            {
                DisableAll();
            }
        }

        /// <summary>
        /// Refreshes the cell window every 0.3 s. It ends when the setting is off or lag has been
        /// flagged, and OnAdditionalEnviromentChanged restarts it.
        /// </summary>
        IEnumerator UpdateCellsJob()
        {
            Debug.Log("Start to update cells");
            while (true)
            {
                yield return new WaitForSeconds(0.3f);

                if (!GameSettings.AdditionalEnviromentIsOn) yield break;
                if (m_wasLag) yield break;
                UpdateCells();
            
            }
        }

        /// <summary>
        /// Example: a player at x 57, z 83 is in cell (5, 8), so cells with x 1–9 and y 4–12 form
        /// the 9×9 window. Previously enabled cells five or more cells away on either axis are
        /// disabled first, then the window is enabled again with EnableStep thinning.
        /// </summary>
        void UpdateCells()
        {
            if (Core.Game.Instance.Rules == null) return;
            if (Core.Game.Instance.Rules.LocalPlayer == null) return;

            int step = EnableStep;
            int currentStep = 0;
            Vector3 vLpPos = Core.Game.Instance.Rules.LocalPlayer.transform.position;

            int xCell = (int)vLpPos.x / iCellSize;
            int yCell = (int)(vLpPos.z) / iCellSize;

            foreach (Cell it in m_arCurrFrameActiveCells)
            {
                int xdiff = it.x - xCell;
                int ydiff = it.y - yCell;
                xdiff = xdiff > 0 ? xdiff : -xdiff;
                ydiff = ydiff > 0 ? ydiff : -ydiff;

                if (xdiff >= iCameraSize || ydiff >= iCameraSize)
                {
                    EnabledCell(it, false);

                }
            }

            // The list is rebuilt below and holds only the cells enabled in this pass.
            m_arCurrFrameActiveCells.Clear();

            foreach (Cell it in m_arActiveCells)
            {
                int xdiff = it.x - xCell;
                int ydiff = it.y - yCell;
                xdiff = xdiff > 0 ? xdiff : -xdiff;
                ydiff = ydiff > 0 ? ydiff : -ydiff;
                if (xdiff < iCameraSize && ydiff < iCameraSize)
                {
                    {
                        if (currentStep % step == 0)
                        {
                            EnabledCell(it, true);
                            m_arCurrFrameActiveCells.Add(it);
                        }
                        currentStep++;
                    }

                }

            }
        }

        /// <summary>
        /// Cells reach here from Add, which always creates their m_arObjects list.
        /// </summary>
        void EnabledCell(Cell cell, bool bEnable)
        {
            foreach (DestructibleEnv it in cell.m_arObjects)
            {
                it.gameObject.SetActive(bEnable);
            }
        }

        /// <summary>
        /// Hides every registered cell and forgets which ones were enabled.
        /// </summary>
        void DisableAll()
        {
            m_arCurrFrameActiveCells.Clear();
            foreach (Cell it in m_arActiveCells)
            {
                EnabledCell(it, false);
            }
        }

    }


    /// <summary>
    /// Scene view for a pickup item lying in the level.
    /// </summary>
    public class DropView : ItemView
    {
        /// <summary>
        /// A Player-tagged collider, or its parent, must carry an ItemView. A pickup request is
        /// sent for that player's item, and the drop view is removed at once without waiting for a
        /// reply.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.tag == "Player")
            {
                ItemView userView = col.GetComponent<ItemView>();
                if (userView == null) userView = col.transform.parent.GetComponent<ItemView>();

                if (userView == null) return;

                if (null != userView.Item)
                {
                    TryPickUp.SendRequest(userView.Item.Game, userView.Item, Item.Id);

                    EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
                }
            }          
        }

        void Update()
        {
            // Also removes the view when the item has been destroyed without this view handling a
            // pickup.
            if (!Item.IsDestroyed) return;


            EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
        }
    }

    /// <summary>
    /// Trigger zone that hides item views from the radar while they are inside it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class EnamyRadarHideZone : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            // Forced to a trigger at Start so items pass through it and raise enter and exit
            // events.
            BoxCollider boxCollider = GetComponent<BoxCollider>();
            boxCollider.isTrigger = true;
        }

        void OnTriggerEnter(Collider col)
        {
            // Only an ItemView on the collider's own GameObject is found; unlike DropView, the
            // parent is not checked.
            ItemView userView = col.GetComponent<ItemView>();
            if (userView == null) return;

            userView.HideFromRadar(true);
            
        }

        void OnTriggerExit(Collider col)
        {
            ItemView userView = col.GetComponent<ItemView>();
            if (userView == null) return;

            userView.HideFromRadar(false);
            
        }


        // Update is called once per frame
        void Update()
        {

        }

    }

    /// <summary>
    /// Blinks the mesh: after 0.5 s it hides for 5 s, then shows again, repeating a 5.5 s cycle in
    /// which it is visible for 0.5 s.
    /// </summary>
    public class EnamyRadarView : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            StartCoroutine(AnimateView());
        }

        IEnumerator AnimateView()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                GetComponent<MeshRenderer>().enabled = false;

                yield return new WaitForSeconds(5.0f);
                GetComponent<MeshRenderer>().enabled = true;
            }

        }
    }

    /// <summary>
    /// Tells the game the world finished loading as soon as this object starts, then removes itself
    /// so the call is made once.
    /// </summary>
    public class EnterToWorldListener : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            Game.Instance.OnLoadingWorldComplite();

            EntryPoint.AppEntry.DestroyGameObject(gameObject, 0.0f);
        }
    }




}
