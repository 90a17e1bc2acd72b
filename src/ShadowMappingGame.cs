/*
 * Holds the whole game state of one partial class as fields, most of them groups of parallel
 * fixed-size arrays that share a slot index: 30 player shots, 30 enemy shots, 40 enemies, 12
 * storms, 16 explosions and flashes, and 8 power-ups. The constructor sets the 1280x720 window and
 * a fixed perspective projection. It also registers seven particle systems and a bloom component
 * with the game's component list, so the framework updates and draws them itself. LoadContent then
 * loads the models, sounds, textures and fonts, fixes bone transforms for the model list, and
 * creates the square shadow render target. BeginPause and EndPause only set or clear the paused
 * flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Particles3DSample;
using BloomPostprocess;


namespace ShadowMapping
{
    public partial class ShadowMappingGame : Game
    {
        #region MEMBERS
        /// <summary>
        /// Side length of the square shadow map used by LoadContent; with SurfaceFormat.Single each
        /// texel takes 4 bytes, so 2048 gives 2048*2048*4 = 16 MiB for the color surface alone, and
        /// doubling it quadruples that.
        /// </summary>
        private const int shadowMapWidthHeight = 2048;
        /// <summary>
        /// Back buffer size; 1280/720 = 1.777..., which is the 16:9 aspect ratio hard-coded in the
        /// constructor's projection, so the two must change together.
        /// </summary>
        private const int windowWidth = 1280;
        private const int windowHeight = 720;
        // 地面の高さ。スタート地点、地上のゲートとパワーアップはこの高さに置く。
        const float FLOOR = -29.0f;
        private int option_vol = 4;
        private int option_bgm_vol = 4;

        bool gamekaishi_ok = false;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D sprite;
        Texture2D ascii;
        Texture2D title;
        Texture2D pad;
        Texture2D pad_stick;
        Texture2D target_list;
        Texture2D help1;
        Texture2D maker_logo;
        Texture2D keys;
        Texture2D menu_back;
        bool titleupdown;
        int select_titlemenu = 0;
        SpriteFont font;
        bool option_changed;
        int option_yubi_y;
        int save_option2;
        int save_option3;
        float maker_logo_life = 0.001f;
        bool maker_logo_se;
        int bgm_no = 0;
        bool bgmon = false;
        IAsyncResult result;
        bool GameSaveRequested = false;
        bool storege_select = false;
        string path;
        StorageDevice device;
        bool saveok;
        Player player = new Player("sound");

        int tuto = 0;
        float tuto_time = 0f;
        bool yazirushi_open = false;
        float show_get1up = 0f;
        Texture2D linePoint;
        Rectangle lineDrawArea = new Rectangle();
        Rectangle lineSrcArea = new Rectangle();
        SpriteEffects lineSpEffect;
        bool keyctrl = false;
        bool keyconfig = false;
        bool keyconfig_return = false;
        int keyconfig_yazi = 0;
        Vector2 lineCenter = new Vector2(0f, 0f);
        int ActiveGP = 0;
        /// <summary>
        /// Both input states are read once when the object is constructed, so they hold a valid
        /// snapshot before the first frame replaces them.
        /// </summary>
        GamePadState gpState = GamePad.GetState(PlayerIndex.One);
        KeyboardState keyState = Keyboard.GetState();
        /// <summary>
        /// Default keyboard bindings are plain mutable fields rather than constants, so they can be
        /// reassigned while the game runs without touching the code that reads them.
        /// </summary>
        Keys keyW = Keys.W;
        Keys keyS = Keys.S;
        Keys keyA = Keys.A;
        Keys keyD = Keys.D;
        Keys keyLB = Keys.LeftShift;
        Keys keyRB = Keys.Space;
        Keys keyOk = Keys.N;
        Keys keyCancel = Keys.M;
        Keys keyStart = Keys.F1;
        Keys keyBack = Keys.Escape;
        Keys keyUp = Keys.Up;
        Keys keyDown = Keys.Down;
        Keys keyLeft = Keys.Left;
        Keys keyRight = Keys.Right;

        /// <summary>
        /// Both arrays have 19 entries and must keep the same length so that entry i of one matches
        /// entry i of the other.
        /// </summary>
        bool[] selkeys = new bool[19];
        bool[] selkeysOLD = new bool[19];
        bool paused = false;
        float pausetime = 0f;
        float onoff_timer = 0f;
        bool onoff;
        float onoff_hi_timer = 0f;
        bool onoff_hi;
        float wait = 0f;
        /// <summary>
        /// The camera starts 70 units up and 100 units back on -Z. Its forward vector is (0,-1,2)
        /// normalized: 0.4472136² + 0.8944272² = 0.2 + 0.8 = 1, so it is unit length and points
        /// down and toward +Z.
        /// </summary>
        Vector3 cameraPosition = new Vector3(0, 70, -100);
        Vector3 cameraForward = new Vector3(0, -0.4472136f, 0.8944272f);
        /// <summary>
        /// Built from the identity matrix, so until it is given a real view-projection it only
        /// covers the unit clip volume (x and y in -1..1, z in 0..1).
        /// </summary>
        BoundingFrustum cameraFrustum = new BoundingFrustum(Matrix.Identity);
        Vector3 cameraRight;
        Vector3 flatFront;
        int title_screen = 1;
        bool main_screen = false;
        float ready_screen = 0f;
        float target_dest = 0f;
        int target_dest1or2 = 1;
        float title_menuscroll = 0f;
        int clear_screen = 0;
        bool ending_screen = false;

        SoundEffect se_msd;
        SoundEffect se_damage;
        SoundEffect se_destruction;
        SoundEffect se_enter;
        SoundEffect se_cansel;
        SoundEffect se_hit;
        SoundEffect se_powerup;
        SoundEffect se_miss;
        SoundEffect se_select;
        SoundEffect se_shoot;
        SoundEffect se_shoot_b;
        SoundEffect se_teki_shoot;
        SoundEffect se_kabe_shoot;
        SoundEffect se_jump;

        // Particles
        ParticleSystem explosionParticles;
        ParticleSystem explosionSmokeParticles;
        ParticleSystem projectileTrailParticles;
        ParticleSystem smokePlumeParticles;
        ParticleSystem shootsmokeParticles;
        ParticleSystem fireParticles;
        ParticleSystem flashlightParticles;

        int score;
        int high;
        int highstage = 1;
        int stage = 1;
        int stage_hanyo;
        Clear_Target clear_target;
        /// <summary>
        /// ステージクリアの条件。teki_no1 の敵を teki_count1 体（target_count が 2 なら、さらに
        /// teki_no2 の敵を teki_count2 体）倒すとクリア。
        /// </summary>
        struct Clear_Target
        {
            public int target_count;
            public int teki_no1;
            public int teki_count1;
            public int teki_no2;
            public int teki_count2;
        }
        int comp_target1;
        int comp_target2;

        int teki_hikou_totalcount;
        int teki_ground_totalcount;
        float miss = 0f;
        int sgu = 0;
        float dmgtime = 0f;
        float gameover = 0f;
        float jump_fg = 0f;

        float cleartime = 0f;

        int encount_count;
        float encount_timer;
        int stagescore;
        int view_stagescore;
        int view_cleartime;

        bool ziki_show = true;
        /// <summary>
        /// Ten parallel slots; index i of hp_show, hp_point, hp_pos, hp_who and hp_life all
        /// describe the same entry.
        /// </summary>
        bool[] hp_show = new bool[10];
        float[] hp_point = new float[10];
        Vector2[] hp_pos = new Vector2[10];
        int[] hp_who = new int[10];
        float[] hp_life = new float[10];
        int zanki = 4;

        /// <summary>
        /// Hit points start equal to their maximum of 3.
        /// </summary>
        int hp = 3;
        int hpmax = 3;

        /// <summary>
        /// Eight entries each, indexed in parallel.
        /// </summary>
        int[] bestscore = new int[8];
        int[] besttime = new int[8];

        int shot_powerup = 0;

        /// <summary>
        /// Two parallel slots for position, visibility and radius-like value.
        /// </summary>
        Vector3[] sgu_pos = new Vector3[2];
        bool[] sgu_show = new bool[2];
        float[] sgu_r = new float[2];

        /// <summary>
        /// Fifteen parallel slots for position, visibility and rotation.
        /// </summary>
        Vector3[] yazirushi_pos = new Vector3[15];
        bool[] yazirushi_show = new bool[15];
        float[] yazirushi_rot = new float[15];

        /// <summary>
        /// Four gate slots. The power-up arrays below have eight slots, but LoadContent only sets
        /// slots 0 to 2, so slots 3 to 7 keep default zero values.
        /// </summary>
        Vector3[] gate_pos = new Vector3[4];
        float[] gate_rot = new float[4];
        Vector3[] powerup_pos = new Vector3[8];
        /// <summary>
        /// A float rather than a bool; LoadContent gives slot 0 the small nonzero value 0.001f and
        /// slots 1 and 2 zero.
        /// </summary>
        float[] powerup_show = new float[8];
        int[] powerup_syurui = new int[8];
        Vector2 get1up_pos = new Vector2(0f, 0f);

        List<Projectile> projectiles = new List<Projectile>();
        TimeSpan timeToNextProjectile = TimeSpan.Zero;
        Random random = new Random();

        Matrix viewMatrix;
        Matrix projectionMatrix;

        string pickedModelName;
        /// <summary>
        /// All three vertices start at the origin, so the triangle has zero area until its
        /// positions are written. Their VertexPositionColor format matches lineEffect, which has
        /// vertex colors enabled.
        /// </summary>
        VertexPositionColor[] pickedTriangle = new VertexPositionColor[] {
            new VertexPositionColor( Vector3.Zero, Color.Magenta ),
            new VertexPositionColor( Vector3.Zero, Color.Magenta ),
            new VertexPositionColor( Vector3.Zero, Color.Magenta )
        };

        BasicEffect lineEffect;
        bool testmode1 = false;
        Vector3 testmode1_vec = Vector3.Zero;
        Vector3 testmode1_vecb = Vector3.Zero;
        Vector3 testmode1_vecc = Vector3.Zero;
        Vector3 testmode1_vecd = Vector3.Zero;
        Vector3 testmode1_vece = Vector3.Zero;
        Vector3 testmode1_vecf = Vector3.Zero;
        Vector3 testmode1_vecg = Vector3.Zero;
        Vector3 testmode1_vech = Vector3.Zero;
        Vector3 testmode1_veci = Vector3.Zero;
        Vector3 testmode1_vecj = Vector3.Zero;

        Model gridModel;
        Model boxModel;
        Model testModel;
        Model test2Model;
        Model test3Model;
        Model test4Model;
        Model test_model;
        Model ground_shot;
        Model storm;
        Model sg_unit;
        Model yazirushi;
        Model gate_sky;
        Model gate_center_sky;
        Model sky;
        Model sky2;
        Model startpoint;
        /// <summary>
        /// Not normalized: its length is sqrt(1/9 + 0.04 + 4/9) ≈ 0.772, so any code that needs a
        /// unit direction must normalize it first.
        /// </summary>
        Vector3 lightDir = new Vector3(-1.0f / 3.0f, 0.2f, 2.0f / 3.0f);
        /// <summary>
        /// Five enemy model slots; LoadContent fills every one with the same asset.
        /// </summary>
        Model[] teki_model = new Model[5];
        int[] stage_teki = new int[5];

        Vector3 testpos = new Vector3(0f, 50f, 0f);
        Vector3 model_pos = new Vector3(0f, 0f, 0f);
        float ziki_hane_rot = 0f;
        Vector3 ziki_hane_pos = new Vector3(0, 0, 0);
        float kaiten_plus = 0f;

        /// <summary>
        /// Thirty player shot slots; all tama_ arrays, including tama_rot and tama_ground_type
        /// further down, have 30 entries and share the slot index.
        /// </summary>
        Vector3[] tama_pos = new Vector3[30];
        Vector3[] tama_muki = new Vector3[30];
        bool[] tama_show = new bool[30];
        float[] tama_life = new float[30];
        float[] tama_lifemax = new float[30];
        Vector3[] tama_dis = new Vector3[30];
        bool[] tama_dis_check = new bool[30];
        Model teki_tama;
        Model zidan;
        Model fade;
        Model powerup0_3;
        Model powerup0_5;
        Model powerup1_3;
        Model powerup1_5;
        Model powerup2_3;
        Model powerup2_5;
        Model powerup_sgu;
        Model energy;
        Model oneup;
        float[] tama_rot = new float[30];
        bool[] tama_ground_type = new bool[30];

        /// <summary>
        /// Twelve parallel storm slots.
        /// </summary>
        Vector3[] storm_pos = new Vector3[12];
        float[] storm_size = new float[12];
        float[] storm_life = new float[12];
        bool[] storm_show = new bool[12];

        Vector3 test_cross_pos = new Vector3(0, 0, 0);

        /// <summary>
        /// Thirty enemy shot slots, indexed in parallel.
        /// </summary>
        Vector3[] teki_tama_pos = new Vector3[30];
        Vector3[] teki_tama_muki = new Vector3[30];
        bool[] teki_tama_show = new bool[30];
        float[] teki_tama_life = new float[30];
        Vector3[] teki_tama_dis = new Vector3[30];
        bool[] teki_tama_dis_check = new bool[30];
        float teki_tama_rotate;

        float model_Y_rot = 0f;
        float model_X_rot = 0f;
        float model_Z_rot = 0f;
        int katamukiLR = 0;
        int katamukiUD = 0;

        /// <summary>
        /// Forty enemy slots. Every teki_ array below has 40 entries and uses the same index, so
        /// adding a per-enemy value means adding another 40-entry array.
        /// </summary>
        Vector3[] teki_pos = new Vector3[40];
        float[] teki_posYbk = new float[40];
        Vector3[] teki_muki = new Vector3[40];
        int[] teki_moveptn = new int[40];
        Vector3[] teki_shoot_muki = new Vector3[40];
        bool[] teki_show = new bool[40];
        int[] teki_life = new int[40];
        int[] teki_lifemax = new int[40];
        float[] teki_Y_rot = new float[40];
        bool[] teki_shoot = new bool[40];
        float[] teki_shoot_waittime = new float[40];
        float[] teki_shoot_waittimemax = new float[40];
        float[] teki_nowmoving = new float[40];
        int[] teki_kinshi_moveptn = new int[40];
        float[] teki_kinshi_time = new float[40];
        float[] teki_damage = new float[40];
        float[] teki_intersection = new float[40];
        float[] teki_zibaku_time = new float[40];
        int[] teki_zibaku_count = new int[40];
        float[] teki_zibaku_timeALL = new float[40];
        float[] teki_waveeffect = new float[40];
        float[] teki_rotate = new float[40];
        float[] teki_hanyo_1 = new float[40];
        float[] teki_hanyo_2 = new float[40];
        float[] teki_hanyo_3 = new float[40];
        Vector3[] teki_Right = new Vector3[40];
        Vector3[] teki_Right_bk = new Vector3[40];
        float[] teki_speed = new float[40];
        int[] teki_modelno = new int[40];
        int[] teki_no = new int[40];
        int[] teki_movetype = new int[40];
        float turn = 0;

        Vector2 syojun_pos = Vector2.Zero;
        Vector3 syojun_vec3 = Vector3.Zero;
        Vector3 syojun_vec3_base = Vector3.Zero;
        Matrix turnMatrix = new Matrix();

        /// <summary>
        /// Sixteen explosion and sixteen flash slots; flashlight_pos is an int per slot, not a
        /// position vector.
        /// </summary>
        Vector3[] explosion_pos = new Vector3[16];
        bool[] explosion_show = new bool[16];
        float[] explosion_life = new float[16];
        int[] flashlight_pos = new int[16];
        bool[] flashlight_show = new bool[16];
        float[] flashlight_life = new float[16];

        Matrix world;
        Matrix view;
        Matrix projection;
        Matrix lightViewProjection;
        RenderTarget2D shadowRenderTarget;

        bool damage_effect = false;

        bool tama_light = false;

        float anglecheck = 0f;
        float shoot_waittime = 0f;
        float shoot_waittime_b = 0f;

        bool syojun_pos_set = false;
        float hanyo_rot = 0f;
        float hanyo_rot_hi = 0f;

        bool debugtest = false;
        BloomComponent bloom;
        int bloomSettingsIndex;

        /// <summary>
        /// All three arrays are sized from ModelFilenames.Length, so index i in each one refers to
        /// the same model.
        /// </summary>
        Model[] models = new Model[ModelFilenames.Length];
        Matrix[][] modelAbsoluteBoneTransforms = new Matrix[ModelFilenames.Length][];
        Matrix[] modelWorldTransforms = new Matrix[ModelFilenames.Length];
        #endregion

        #region STORMBLASTER FUNCTIONS
        public ShadowMappingGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = windowWidth;
            graphics.PreferredBackBufferHeight = windowHeight;
            IsMouseVisible = true;

            // Fixed 16:9 ratio matching 1280x720. The near plane is at 1 and the far plane at
            // 3000, so anything farther than 3000 units from the camera is clipped.
            float aspectRatio = 16.0f / 9.0f;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 1.0f, 3000.0f);

            explosionParticles = new ExplosionParticleSystem(this, Content);
            explosionSmokeParticles = new ExplosionSmokeParticleSystem(this, Content);
            projectileTrailParticles = new ProjectileTrailParticleSystem(this, Content);
            smokePlumeParticles = new SmokePlumeParticleSystem(this, Content);
            fireParticles = new FireParticleSystem(this, Content);
            shootsmokeParticles = new ShootSmokeParticleSystem(this, Content);
            flashlightParticles = new FlashLightParticleSystem(this, Content);

            // Lower DrawOrder values are drawn first, so smoke plumes go down before explosion
            // smoke, trails, explosions, fire, shot smoke and finally flashes, each later system
            // drawing over the earlier ones.
            smokePlumeParticles.DrawOrder = 100;
            explosionSmokeParticles.DrawOrder = 200;
            projectileTrailParticles.DrawOrder = 300;
            explosionParticles.DrawOrder = 400;
            fireParticles.DrawOrder = 500;
            shootsmokeParticles.DrawOrder = 600;
            flashlightParticles.DrawOrder = 700;

            // Adding the systems to Components lets the framework call their Update and Draw
            // without explicit calls from this class.
            Components.Add(explosionParticles);
            Components.Add(explosionSmokeParticles);
            Components.Add(projectileTrailParticles);
            Components.Add(smokePlumeParticles);
            Components.Add(fireParticles);
            Components.Add(shootsmokeParticles);
            Components.Add(flashlightParticles);

            bloom = new BloomComponent(this);
            Components.Add(bloom);

            // Matrix is a struct, so this copies the value; later changes to projection do not
            // reach projectionMatrix.
            projectionMatrix = projection;

            // Spreads the models along X centered near the origin using integer division of the
            // count. For 5 models Length/2 is 2, giving x = -2, -1, 0, 1, 2; for 4 it gives -2,
            // -1, 0, 1.
            for (int i = 0; i < modelWorldTransforms.Length; i++)
            {
                float x = i - modelWorldTransforms.Length / 2;
                modelWorldTransforms[i] = Matrix.CreateTranslation(new Vector3(x, 0, 0));
            }
        }

        /// <summary>
        /// Runs after construction, once the graphics device exists, which the SpriteBatch, render
        /// target and BasicEffect all need.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("Font");
            gridModel = Content.Load<Model>("stage_floor1");
            boxModel = Content.Load<Model>("stage_box1");
            testModel = Content.Load<Model>("tama");
            test2Model = Content.Load<Model>("tama2");
            test3Model = Content.Load<Model>("tama3");
            test4Model = Content.Load<Model>("tama4");
            test_model = Content.Load<Model>("test_model");
            ground_shot = Content.Load<Model>("ground_shot");
            storm = Content.Load<Model>("storm");
            sg_unit = Content.Load<Model>("sg_unit");
            sky = Content.Load<Model>("sky");
            sky2 = Content.Load<Model>("sky2");
            yazirushi = Content.Load<Model>("yazirushi");
            gate_sky = Content.Load<Model>("gate_sky");
            gate_center_sky = Content.Load<Model>("gate_center_sky");
            startpoint = Content.Load<Model>("startpoint");

            // The ContentManager caches loads by asset name, so all five slots end up holding the
            // same Model instance.
            for (int i = 0; i < teki_model.Length; i++)
            {
                teki_model[i] = Content.Load<Model>("teki3");
            }
            teki_tama = Content.Load<Model>("teki_tama");
            zidan = Content.Load<Model>("zidan");
            fade = Content.Load<Model>("fade");
            linePoint = Content.Load<Texture2D>("point");

            // Source rectangle is a 2x2 region of the point texture and the draw height is 2. The
            // draw width and position stay zero here and must be set before a line is drawn.
            lineSrcArea.X = 0;
            lineSrcArea.Y = 0;
            lineSrcArea.Width = 2;
            lineSrcArea.Height = 2;
            lineDrawArea.Height = 2;

            powerup0_3 = Content.Load<Model>("powerup0_3");
            powerup0_5 = Content.Load<Model>("powerup0_5");
            powerup1_3 = Content.Load<Model>("powerup1_3");
            powerup1_5 = Content.Load<Model>("powerup1_5");
            powerup2_3 = Content.Load<Model>("powerup2_3");
            powerup2_5 = Content.Load<Model>("powerup2_5");
            powerup_sgu = Content.Load<Model>("powerup_sgu");
            energy = Content.Load<Model>("energy");
            oneup = Content.Load<Model>("oneup");

            se_msd = Content.Load<SoundEffect>("msd");
            se_cansel = Content.Load<SoundEffect>("se_cansel");
            se_damage = Content.Load<SoundEffect>("se_damage");
            se_destruction = Content.Load<SoundEffect>("se_destruction");
            se_enter = Content.Load<SoundEffect>("se_enter");
            se_hit = Content.Load<SoundEffect>("se_hit");
            se_kabe_shoot = Content.Load<SoundEffect>("se_kabe_shoot");
            se_miss = Content.Load<SoundEffect>("se_miss");
            se_select = Content.Load<SoundEffect>("se_select");
            se_shoot = Content.Load<SoundEffect>("se_shoot");
            se_shoot_b = Content.Load<SoundEffect>("se_shoot_b");
            se_teki_shoot = Content.Load<SoundEffect>("se_teki_shoot");
            se_powerup = Content.Load<SoundEffect>("se_powerup");
            se_jump = Content.Load<SoundEffect>("se_jump");

            // Only three power-ups are placed, each 100 units up and given a different type value
            // 1 to 3.
            powerup_pos[0] = new Vector3(100f, 100f, 50f);
            powerup_show[0] = 0.001f;
            powerup_syurui[0] = 1;
            powerup_pos[1] = new Vector3(-100f, 100f, -150f);
            powerup_show[1] = 0f;
            powerup_syurui[1] = 2;
            powerup_pos[2] = new Vector3(150f, 100f, 150f);
            powerup_show[2] = 0f;
            powerup_syurui[2] = 3;

            // Absolute bone transforms are copied once per model. CopyAbsoluteBoneTransformsTo
            // needs an array of exactly Bones.Count entries, which is why each array is sized from
            // the model just loaded.
            for (int i = 0; i < ModelFilenames.Length; i++)
            {
                models[i] = Content.Load<Model>(ModelFilenames[i]);

                modelAbsoluteBoneTransforms[i] = new Matrix[models[i].Bones.Count];
                models[i].CopyAbsoluteBoneTransformsTo(modelAbsoluteBoneTransforms[i]);
            }

            // One 32-bit float per texel with no mipmaps, plus a 24-bit depth buffer so depth
            // testing works while the shadow map is rendered into it.
            shadowRenderTarget = new RenderTarget2D(graphics.GraphicsDevice,
                shadowMapWidthHeight,
                shadowMapWidthHeight,
                false, SurfaceFormat.Single, DepthFormat.Depth24);

            sprite = Content.Load<Texture2D>("sprite1b");
            ascii = Content.Load<Texture2D>("ascii");
            title = Content.Load<Texture2D>("title");
            pad = Content.Load<Texture2D>("pad");
            pad_stick = null;
            target_list = Content.Load<Texture2D>("target_list");
            help1 = Content.Load<Texture2D>("help1");
            maker_logo = Content.Load<Texture2D>("maker_logo");
            keys = Content.Load<Texture2D>("keys");
            menu_back = Content.Load<Texture2D>("menu_back");


            // Vertex colors are enabled so geometry in VertexPositionColor format is drawn with
            // its own per-vertex colors.
            lineEffect = new BasicEffect(graphics.GraphicsDevice);
            lineEffect.VertexColorEnabled = true;
        }
        #endregion

        /// <summary>
        /// Sets paused to true whatever UserInitiated is; the argument does not affect the result.
        /// </summary>
        private void BeginPause(bool UserInitiated)
        {
            paused = true;
        }

        /// <summary>
        /// Clears the paused flag and changes no other state, so any timers are left as they were.
        /// </summary>
        private void EndPause()
        {
            paused = false;
        }
    }
}
