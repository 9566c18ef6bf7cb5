/*
 * Player marker behaviour. It switches between the normal body and the bonus eraser look, and
 * handles pickups by trigger: coins, boosts and erase blocks. Collisions with obstacles lose the
 * game, and bots are knocked away for a boost plus 3 currency. It freezes and resumes its tweens,
 * particles and physics around a pause. Each frame it keeps itself near MarkerManager's joints,
 * shows a crown while the player is first, and raises OnGate once per second at most when a box
 * ahead of the joints overlaps something. Pickups and collisions only count in GAME.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;

public class Marker : MonoBehaviour
{
    public Node bodyRenderer;
    public Node drawElementRenderer;
    public Node capRenderer;
    public Node markerBodyLow;
    public Node crown;
    public ParticleSystem boostParticle;
    public ParticleSystem botCrashParticle;
    public EraserController eraserMesh;
    [SerializeField]
    Rigidbody body;
    public ParticleSystem[] eraserParticle;
    float rotation;
    bool gate;
    int prevPosition;
    Tween boostParticleTween;

    protected void Awake()
    {
    }

    /// <summary>
    /// The bonus look hides the whole marker body, shows the eraser mesh and locks the rigidbody's
    /// rotation; ResetMode undoes each of these.
    /// </summary>
    public void SetBonusMode()
    {
        bodyRenderer.gameObject.SetActive(false);
        drawElementRenderer.gameObject.SetActive(false);
        capRenderer.gameObject.SetActive(false);
        markerBodyLow.gameObject.SetActive(false);
        eraserMesh.gameObject.SetActive(true);
        GetComponent<Rigidbody>().freezeRotation = true;
    }

    public void ResetMode()
    {
        bodyRenderer.gameObject.SetActive(true);
        drawElementRenderer.gameObject.SetActive(true);
        capRenderer.gameObject.SetActive(true);
        markerBodyLow.gameObject.SetActive(true);
        eraserMesh.gameObject.SetActive(false);
        GetComponent<Rigidbody>().freezeRotation = false;
        // Leaving bonus mode also clears every pooled EraseBlock.
        PoolsManager.GetPool<EraseBlock>().Clear();
    }

    void OnTriggerEnter(Collider other)
    {
        if (StatesManager.currentState != StatesManager.State.GAME)
        {
            return;
        }

        // Uses the non-short-circuit &, so both sides are evaluated; each branch needs a trigger
        // collider on the named layer.
        if (other.isTrigger & other.gameObject.layer == LayerMask.NameToLayer("Coin"))
        {
            Coin coin = other.GetComponent<Coin>();
            // A coin is worth 1 currency, added right away.
            coin.Collect();

            Events.OnCoinCollected();
            CounterManager.AddCurrency(1);
        }
        else if (other.isTrigger & other.gameObject.layer == LayerMask.NameToLayer("Boost") && StatesManager.currentState == StatesManager.State.GAME)
        {
            MarkerManager.Instance.Boost();
            Events.OnBoostCollected();

            // Boost particle emission fades from 30 to 0 over 70% of the boost time, e.g.
            // boostTime 2 fades over 1.4 seconds. An earlier boost's fade stops first.
            boostParticleTween.Kill();
            boostParticleTween = DOTween.To(parameter =>
            {
                if (MarkerManager.Instance.state == MarkerManager.State.MOVING && StatesManager.currentState == StatesManager.State.GAME)
                {
                    boostParticle.emissionRate = parameter;
                }
            }, 30.0f, 0.0f, SettingsManager.application.boostTime * 0.7f);

        }
        else if (other.isTrigger & other.gameObject.layer == LayerMask.NameToLayer("EraseBlock"))
        {
            // Every eraser particle system restarts on each erase-block contact.
            foreach (var particle in eraserParticle)
            {
                particle.Play();
            }
        }
    }

    public void PauseTween()
    {
        crown.PauseTweens();
        if (boostParticleTween != null)
            boostParticleTween.timeScale = 0;
        boostParticle.playbackSpeed = 0.0f;
        botCrashParticle.playbackSpeed = 0.0f;
        // A kinematic rigidbody stops physics from moving the marker while it is paused;
        // UnPauseTween restores timeScale and playback speed to 1.
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void UnPauseTween()
    {
        crown.ResumeTweens();
        if (boostParticleTween != null)
            boostParticleTween.timeScale = 1;
        boostParticle.playbackSpeed = 1.0f;
        botCrashParticle.playbackSpeed = 1.0f;
        GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Ending a run kills the boost fade and drops emission straight to 0.
    /// </summary>
    public void Lose()
    {
        boostParticleTween.Kill();
        boostParticle.emissionRate = 0.0f;
    }

    void OnCollisionEnter(Collision collision)
    {
        // An obstacle only ends the run while in GAME and while the marker is MOVING. The state
        // change to LOSE passes a second argument of 1.
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle") && StatesManager.currentState == StatesManager.State.GAME && MarkerManager.Instance.state == MarkerManager.State.MOVING)
        {
            boostParticle.emissionRate = 0.0f;

            Telretor.Vibration.Vibrate(Telretor.Vibration.Style.HEAVY);

            StatesManager.ChangeState(StatesManager.State.LOSE, 1);
        }

        // This check is separate from the obstacle one, so a single contact can trigger both.
        if (collision.collider.GetComponent<BotBody>() != null)
        {
            // A bot only counts once: after BotDied it is dead, so later contacts skip it.
            if (!collision.collider.GetComponent<BotBody>().Parent.isDead && StatesManager.currentState == StatesManager.State.GAME)
            {
                collision.collider.GetComponent<BotBody>().Parent.BotDied();
                MarkerManager.Instance.BotBoost();
                Events.OnBotBoost();

                // Knocks the bot up and far along z.
                collision.collider.GetComponent<Rigidbody>().AddForce(new Vector3(0, 5000, 20000));
                botCrashParticle.Play();

                // Each bot knocked out is worth 3 currency.
                CounterManager.AddCurrency(3);
            }
        }
    }

    void Update()
    {
        if (PatternManager.isBonusLevel && capRenderer.gameObject.activeSelf)
        {
            capRenderer.gameObject.SetActive(false);
        }

        if (MarkerManager.Instance.state == MarkerManager.State.MOVING)
        {
            // When the marker is more than 1 unit from the joints on z or on x, its whole position
            // snaps to the joints.
            if (Mathf.Abs(MarkerManager.Instance.joints.transform.position.z - transform.position.z) > 1f)
            {
                transform.position = MarkerManager.Instance.joints.transform.position;
            }
            if (Mathf.Abs(MarkerManager.Instance.joints.transform.position.x - transform.position.x) > 1f)
            {
                transform.position = MarkerManager.Instance.joints.transform.position;
            }
        }

        if (BotsManager.playerPosition == 1)
        {
            // The crown appears when the player becomes first, unless schemeIndex is 7. It takes a
            // random crown mesh from the range Random(1, 3) and spins 500 degrees, then loops 180
            // degrees a second. It pops to scale 0.6, then settles at 0.5. It sits higher when a
            // hat is worn.
            if (!crown.isActiveAndEnabled && GeneratorManager.schemeIndex != 7)
            {
                crown.Create(true);
                crown.SetMesh("crown_" + Telretor.Math.Random(1, 3));
                crown.SetScale(0);
                crown.Sequence(crown.RotateBy(1, 0, 500, 0).SetEase(Ease.OutSine));
                crown.Sequence(crown.RotateBy(1, 0, 180, 0).SetEase(Ease.Linear), crown.Loops(-1, LoopType.Incremental));
                crown.Sequence(crown.Scale(.5f, 0.6f).SetEase(Ease.InOutCubic), crown.Scale(0.1f, 0.5f).SetEase(Ease.InCubic));
                if (MarkerManager.Instance.hat != null)
                {
                    crown.SetPositionY(4.2f);
                }
                else
                {
                    crown.SetPositionY(3.2f);
                }
            }
        }
        else
        {
            // On the frame the player drops from first, the crown pops out and is destroyed;
            // prevPosition below makes this run only once.
            if (prevPosition == 1)
            {
                crown.SetScale(.5f);
                crown.Sequence(crown.Scale(0.1f, 0.6f).SetEase(Ease.InOutCubic), crown.Scale(.5f, 0).SetEase(Ease.InCubic), crown.Finish(() => crown.Destroy()));
            }
        }
        prevPosition = BotsManager.playerPosition;
        // The box is centred 5 up and 5 ahead on z of the joints, with half-extents 0.05 by 2 by
        // 0, and ignores the Marker and Coin layers. The gate flag blocks repeats for 1 s.
        if (Physics.CheckBox(MarkerManager.Instance.joints.transform.position + new Vector3(0.0f, 5f, 5), new Vector3(0.05f, 2f), new Quaternion(), ~LayerMask.GetMask(new string[] { "Marker", "Coin" })) && !gate && StatesManager.currentState == StatesManager.State.GAME)
        {
            gate = true;
            DOTween.Sequence().AppendInterval(1).AppendCallback(()=> gate = false);
            Events.OnGate();
        }

        if (eraserMesh.isActiveAndEnabled)
        {
            // The eraser turns with the joints' sideways motion; a jointsXDelta of 0.1 gives 15
            // degrees.
            eraserMesh.SetRotationY(MarkerManager.Instance.jointsXDelta * 150);
        }
    }
}
