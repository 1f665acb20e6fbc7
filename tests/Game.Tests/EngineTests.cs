using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;

namespace Game.Tests
{
    public class EngineTests
    {
        static T Add<T>() where T : MonoBehaviour
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(expected == actual, expected + " != " + actual);
        }

        [Fact]
        public void ClockCallsBackOnceAfterTheScaledDelay()
        {
            TestGame.NewDevice();
            int calls = 0;
            Time.timeScale = 0.5f;
            Add<Clock>().Register(1f, () => calls++);
            Engine.Run(1.9f);
            Assert.Equal(0, calls);
            Engine.Run(0.2f);
            Engine.Run(1f);
            Assert.Equal(1, calls);
        }

        static (HttpListener, RealServerConnection) Server(float timeOut)
        {
            TestGame.NewDevice();
            var url = TestGame.ClosedUrl();
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            ServiceLocator.Register(Add<Clock>());
            var configurer = ScriptableObject.CreateInstance<ServerConnectionConfigurer>();
            configurer.serverDomain = url;
            configurer.timeOut = timeOut;
            configurer.RegisterSelf(manager);
            return (listener, new RealServerConnection());
        }

        [Fact]
        public void RealServerConnectionGetsTheListenersText()
        {
            var (listener, connection) = Server(600);
            Task.Run(async () =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var context = await listener.GetContextAsync();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var answer = System.Text.Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + body + context.Request.Headers["X-Id"]);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            string got = null, posted = null;
            connection.Request(new HTTPRequestBuilder().SetType(HTTPRequestType.GET).SetPath("data").AddParameters("cohort", "2").AddParameters("v", "1").Build(), t => got = t, () => got = "failed");
            connection.Request(new HTTPRequestBuilder().SetType(HTTPRequestType.POST).SetPath("register").SetBody("id=7").AddHeader("X-Id", "d1").Build(), t => posted = t, () => posted = "failed");
            Assert.True(TestGame.RunUntil(() => got != null && posted != null));
            listener.Close();
            Assert.Equal("GET /data?cohort=2&v=1 ", got);
            Assert.Equal("POST /register id=7d1", posted);
        }

        [Fact]
        public void RealServerConnectionFailsWhenTheListenerNeverAnswers()
        {
            var (listener, connection) = Server(1);
            bool failed = false;
            connection.Request(new HTTPRequestBuilder().SetType(HTTPRequestType.GET).SetPath("data").Build(), t => Assert.Fail("answered " + t), () => failed = true);
            Engine.Run(0.9f);
            Assert.False(failed);
            Assert.True(TestGame.RunUntil(() => failed, 3));
            listener.Close();
        }

        [Fact]
        public void ConfigurerCopyIsIndependentOfTheAsset()
        {
            TestGame.NewDevice();
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            var asset = Resources.Load<GiftBoxConfigurer>("Configurations/GiftBoxConfigurer");
            asset.RegisterSelf(manager);
            var model = new GiftBoxModel();
            Assert.NotSame(asset, model.config);
            Assert.Equal(asset.randomVar, model.config.randomVar);
            model.config.randomVar[0] = 9;
            model.config.baseGenerationScore = 1;
            Assert.Equal(0.6f, asset.randomVar[0]);
            Assert.Equal(100, asset.baseGenerationScore);
        }

        [Fact]
        public void BoldAnimationPulsesBetweenItsLimits()
        {
            TestGame.NewDevice();
            var bold = Add<BoldAnimation>();
            bold.limit = 0.1f;
            bold.speed = 0.5f;
            bold.transform.localScale = new Vector3(1, 1, 3);
            Engine.Step(1 / 30f);
            bold.EnableBoldAnimation();
            float min = 1, max = 1;
            for (int i = 0; i < 60; i++)
            {
                Engine.Step(1 / 30f);
                var s = bold.transform.localScale;
                Assert.Equal(s.x, s.y);
                Assert.Equal(3, s.z);
                min = Mathf.Min(min, s.x);
                max = Mathf.Max(max, s.x);
            }
            Assert.Equal(0.9f, min, 4);
            Assert.Equal(1.1f, max, 4);
            bold.DisableBolding();
            Engine.Run(0.5f);
            Near(new Vector3(1, 1, 3), bold.transform.localScale);
        }

        [Fact]
        public void ButtonPressShrinksThenRestoresAndIgnoresPressesMeanwhile()
        {
            TestGame.NewDevice();
            var button = Add<ButtonEx>();
            Engine.Step(1 / 30f);
            var press = (IPointerDownHandler)button;
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.x, 4);
            Engine.Run(0.05f);
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.y, 4);
            Engine.Run(0.1f);
            Assert.Equal(1f, button.transform.localScale.x, 4);
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.z, 4);
        }

        [Fact]
        public void MoveScriptReachesTargetPositionAndScale()
        {
            TestGame.NewDevice();
            var move = Add<MoveScript>();
            move.transform.position = new Vector3(0, 0, 5);
            move.StartCoroutine(move.GoToPositionWithScale(new Vector3(3, 6, 0), 2, 0.5f));
            Engine.Run(0.25f);
            Assert.Equal(1.5f, move.transform.position.x, 2);
            Assert.Equal(1.5f, move.transform.localScale.x, 2);
            Engine.Run(0.4f);
            Near(new Vector3(3, 6, 5), move.transform.position);
            Near(new Vector3(2, 2, 1), move.transform.localScale);
            Assert.False(move.isInGoToPosition);

            move.StartCoroutine(move.GoToPositionWithScale(new Vector3(-1, 1, 0), 0.5f, 0));
            Near(new Vector3(-1, 1, 0), move.transform.position);
            Near(new Vector3(0.5f, 0.5f, 1), move.transform.localScale);
        }
    }
}
