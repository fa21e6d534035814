/*
 * Moves a sprite either along a looping HOTween path or by setting Rigidbody2D velocity, tracks a
 * MoveState, and flips the sprite scale to face its direction. In path mode, StartMovingByPath
 * computes a leg duration, starts an endless yoyo tween and begins a chain of DOTween intervals.
 * Each interval lasts one leg, so the sprite flips at every turn. StopTween ends both the tween
 * and that chain. movePath is fetched only when moveByPath is set in Awake, which the path methods
 * require.
 */
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween.Path;
using Holoville.HOTween;

public class Movement : MonoBehaviour {
    public float speed = 2f;
    public bool moveByPath = false;
    bool movingLeft = true;
    Transform myTransfrom;
    MoveState moveState;
    tk2dSprite sprite;
    Vector3 currentScale;
    HOPath movePath;
    Holoville.HOTween.Tweener tweener;
    Rigidbody2D mRigidBody2D;
    /// <summary>
    /// Set by the path start methods and read by FlipX, so both timers share one leg length.
    /// </summary>
    float duration = 0;
    void Awake() {
        myTransfrom = transform;
        sprite = GetComponent<tk2dSprite>();
        currentScale = sprite.scale;
        if (moveByPath) {
            movePath = GetComponent<HOPath>();
        }
        mRigidBody2D = GetComponent<Rigidbody2D>();
    }

    public float StartMovingByPath() {
        duration = BatAI.CalcDurationByPath(movePath, speed);
        FlipX();
        // Loops(-1, Yoyo) runs back and forth forever, and each direction lasts duration seconds.
        tweener = HOTween.To(myTransfrom, duration, new TweenParms()
            .Prop("position", movePath.MakePlugVector3Path().Is2D(false))
            .Ease(EaseType.Linear)
            .Loops(-1, Holoville.HOTween.LoopType.Yoyo));
        return duration;
    }

    public float StartMovingByPathNoFlip() {
        duration = BatAI.CalcDurationByPath(movePath, speed);
        tweener = HOTween.To(myTransfrom, duration, new TweenParms()
            .Prop("position", movePath.MakePlugVector3Path().Is2D(false))
            .Ease(EaseType.Linear)
            .Loops(-1, Holoville.HOTween.LoopType.Yoyo));
        return duration;
    }

    /// <summary>
    /// Each interval's completion schedules the next, so a duration of 3 flips at 3 s, 6 s, 9 s and
    /// so on. The first flip turns movingLeft false and sets scale (-1,1,1). SetTarget(this) lets
    /// DOTween.Kill(this) stop the chain.
    /// </summary>
    void FlipX() {
        DG.Tweening.Sequence FlipXSequence = DOTween.Sequence();
        FlipXSequence.AppendInterval(duration).SetTarget(this).OnComplete(() => {
            movingLeft = !movingLeft;
            if (movingLeft) {
                sprite.scale = Vector3.one;
                moveState = MoveState.MOVING_LEFT;
            } else {
                sprite.scale = new Vector3(-1f, 1f, 1f);
                moveState = MoveState.MOVING_RIGHT;
            }
            FlipX();
        }
        );
    }

    public void MoveDown() {
        moveState = MoveState.FALLING;
        mRigidBody2D.velocity = Vector2.zero;
        // Downward at twice speed, so a speed of 2 gives velocity (0, -4).
        mRigidBody2D.velocity = Vector2.up * -2f * speed;
    }

    public void MoveUp() {
        moveState = MoveState.UPPING;
        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.up * 2f * speed;
    }

    public void SlowMoveDown() {
        moveState = MoveState.FALLING;
        // Same velocity as MoveDown, set without clearing first.
        mRigidBody2D.velocity = Vector2.up * -2f * speed;
    }

    public void MoveLeft() {
        moveState = MoveState.MOVING_LEFT;

        // Forces a positive x scale when moving left. MoveRight forces it negative, so -1.5
        // becomes 1.5 here and 1.5 becomes -1.5 there.
        currentScale.x = currentScale.x > 0 ? currentScale.x : -currentScale.x;
        sprite.scale = currentScale;

        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = -speed * Vector2.right;
    }

    public void MoveRight() {
        moveState = MoveState.MOVING_RIGHT;

        currentScale.x = currentScale.x > 0 ? -currentScale.x : currentScale.x;
        sprite.scale = currentScale;

        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.right * speed;
    }

    public void StopMoving() {
        moveState = MoveState.STOP;
        if (moveByPath) {
            StopTween();
        } else {
            mRigidBody2D.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Disables the collider so the object falls through everything, frees rotation, triples
    /// gravity and launches it up and to the left at (-3, 6).
    /// </summary>
    public void FreeFallRotate() {
        moveState = MoveState.FALLING;
        this.GetComponent<Collider2D>().enabled = false;
        mRigidBody2D.fixedAngle = false;
        mRigidBody2D.gravityScale = 3f;
        mRigidBody2D.velocity = new Vector3(-3f, 6f, 0);
    }

    public MoveState MoveState {
        get {
            return moveState;
        }
    }

    public bool HasBackgroud(bool hasLeftBackground, bool hasRightBackground) {
        // && binds tighter than ||. This returns true only when the current direction's flag is
        // set, and STOP, FALLING and UPPING always return false.
        if (moveState == MoveState.MOVING_LEFT && hasLeftBackground || moveState == MoveState.MOVING_RIGHT && hasRightBackground) {
            return true;
        }
        return false;
    }
    public void StopTween() {
        // Restarts and pauses the path tween. Kill(this, false) removes the FlipX sequences
        // without running their completion callbacks.
        tweener.RestartIncremental();
        tweener.Pause();
        DOTween.Kill(this, false);
    }
}
