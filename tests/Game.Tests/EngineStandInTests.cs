using UnityEngine;
using Xunit;

// The engine stand-in is one global scene and clock, so tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // What the engine and NGUI stand-ins do for the game's callers: serialized defaults, tweens over frames, grids, copies.
    public class EngineStandInTests
    {
        [Fact]
        public void AddComponentGivesSerializedClassFieldsAnInstance()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("carousel");
            UIDragAnimation drag = go.AddComponent<UIDragAnimation>();

            Assert.NotNull(drag.positionCurve);
            Assert.NotNull(drag.scaleCurve);
            Assert.NotNull(drag.dragElementList);
            Assert.Equal(0f, drag.positionCurve.Evaluate(0.5f));
        }

        [Fact]
        public void InstantiateCopiesCurvesAndLabelValues()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("carousel");
            UIDragAnimation drag = go.AddComponent<UIDragAnimation>();
            drag.positionCurve = AnimationCurve.Linear(0f, 0f, 1f, 10f);
            GameObject child = new GameObject("title");
            child.transform.parent = go.transform;
            UILabel label = child.AddComponent<UILabel>();
            label.text = "hello";
            label.ID = 203001;

            GameObject copy = (GameObject)Object.Instantiate(go);
            UIDragAnimation copied = copy.GetComponent<UIDragAnimation>();
            UILabel copiedLabel = copy.transform.Find("title").GetComponent<UILabel>();

            Assert.NotSame(drag.positionCurve, copied.positionCurve);
            Assert.Equal(5f, copied.positionCurve.Evaluate(0.5f));
            Assert.Equal("hello", copiedLabel.text);
            Assert.Equal(203001, copiedLabel.ID);
        }

        [Fact]
        public void TweenPositionMovesOverFramesAndReportsTheEnd()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("card");
            go.transform.localPosition = Vector3.zero;
            TweenPosition tween = TweenPosition.Begin(go, 1f, new Vector3(100f, 0f, 0f));
            int finished = 0;
            tween.onFinished = delegate(UITweener t) { finished++; };

            EngineHost.Tick(0.1f);
            EngineHost.Tick(0.5f);
            float halfway = go.transform.localPosition.x;
            EngineHost.Tick(0.6f);
            EngineHost.Tick(0.1f);

            Assert.InRange(halfway, 1f, 99f);
            Assert.Equal(100f, go.transform.localPosition.x);
            Assert.Equal(1, finished);
            Assert.False(tween.enabled);
        }

        [Fact]
        public void GridLaysOutActiveChildrenInRows()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("grid");
            UIGrid grid = go.AddComponent<UIGrid>();
            grid.arrangement = UIGrid.Arrangement.Horizontal;
            grid.maxPerLine = 2;
            grid.cellWidth = 100f;
            grid.cellHeight = 50f;
            for (int i = 0; i < 4; i++)
            {
                GameObject item = new GameObject("item" + i);
                item.transform.parent = go.transform;
            }
            go.transform.GetChild(1).gameObject.SetActive(false);

            grid.Reposition();

            Assert.Equal(new Vector3(0f, 0f, 0f), go.transform.GetChild(0).localPosition);
            Assert.Equal(new Vector3(100f, 0f, 0f), go.transform.GetChild(2).localPosition);
            Assert.Equal(new Vector3(0f, -50f, 0f), go.transform.GetChild(3).localPosition);
        }

        [Fact]
        public void ButtonMessageForwardsTheClick()
        {
            EngineHost.Reset();
            GameObject target = new GameObject("page");
            ClickCounter counter = target.AddComponent<ClickCounter>();
            GameObject button = new GameObject("button");
            UIButtonMessage message = button.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = "OnOk";
            EngineHost.Tick(0.02f);

            UICamera.Tap(button);

            Assert.Equal(1, counter.clicks);
        }

        [Fact]
        public void RayFromTheCameraHitsTheFlatColliderUnderTheTap()
        {
            EngineHost.Reset();
            GameObject camObj = new GameObject("Camera");
            Camera cam = camObj.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            camObj.transform.position = new Vector3(0f, 0f, -10f);
            GameObject board = new GameObject("board");
            board.tag = "Guide";
            BoxCollider box = board.AddComponent<BoxCollider>();
            box.size = new Vector3(1f, 1f, 0f);

            RaycastHit hit;
            bool centre = Physics.Raycast(cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)), out hit);
            bool corner = Physics.Raycast(cam.ScreenPointToRay(new Vector3(1f, 1f, 0f)));
            box.enabled = false;
            bool disabled = Physics.Raycast(cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)));

            Assert.True(centre);
            Assert.Equal("Guide", hit.collider.tag);
            Assert.Equal(0f, hit.point.z, 3);
            Assert.False(corner);
            Assert.False(disabled);
        }

        [Fact]
        public void PixelPerfectGivesListedSpritesTheirAtlasSize()
        {
            EngineHost.Reset();
            UIAtlas atlas = new GameObject("atlas").AddComponent<UIAtlas>();
            UIAtlas.Sprite ball = new UIAtlas.Sprite();
            ball.name = "ball";
            ball.outer = new Rect(10f, 10f, 40f, 30f);
            atlas.spriteList.Add(ball);
            UISprite sprite = new GameObject("ball").AddComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.spriteName = "ball";
            UISprite missing = new GameObject("missing").AddComponent<UISprite>();
            missing.atlas = atlas;
            missing.spriteName = "no such art";
            missing.transform.localScale = new Vector3(64f, 64f, 1f);

            sprite.MakePixelPerfect();
            missing.MakePixelPerfect();

            Assert.Equal(new Vector3(40f, 30f, 1f), sprite.transform.localScale);
            Assert.Equal(new Vector3(64f, 64f, 1f), missing.transform.localScale);
        }
    }

    public class ClickCounter : MonoBehaviour
    {
        public int clicks;

        void OnOk()
        {
            clicks++;
        }
    }
}
