/*
 * Follows a moving target smoothly by steering a velocity toward a predicted target position, one
 * step per Update call.
 */
using UnityEngine;
 
public class SmoothFollower {
    Vector3 targetPosition;
    Vector3 position;
    Vector3 velocity;
     
    float smoothingTime;
    float prediction;
     
    public SmoothFollower(float smoothingTime) {
        this.targetPosition = Vector3.zero;
        this.position = Vector3.zero;
        this.velocity = Vector3.zero;
        this.smoothingTime = smoothingTime;
        prediction = 1.0f;
    }
     
    public SmoothFollower(float smoothingTime, float prediction) {
        this.targetPosition = Vector3.zero;
        this.position = Vector3.zero;
        this.velocity = Vector3.zero;
        this.smoothingTime = smoothingTime;
        this.prediction = prediction;
    }
     
    public Vector3 Update(Vector3 targetPositionNew, float deltaTime) {
        // The target's velocity is estimated from its movement since the last call, so deltaTime
        // must be positive; the first call after construction measures from the origin.
        Vector3 v = (targetPositionNew - targetPosition) / deltaTime;
        this.targetPosition = targetPositionNew;
     
        // Blend weight: smoothingTime 0.5 and deltaTime 0.1 give 0.2, so velocity keeps 80% of
        // itself and takes 20% of the gap to the target led by prediction seconds of its velocity.
        float dt = Mathf.Min(1, deltaTime / this.smoothingTime);
        this.velocity = this.velocity * (1 - dt) + (this.targetPosition + v * this.prediction - this.position) * dt;
        this.position = this.position + this.velocity * deltaTime;
     
        return this.position;
    }
     
    public Vector3 Update(Vector3 targetPositionNew, float deltaTime, bool reset) {
        // Snaps to the target with zero velocity, clearing any estimate built from earlier
        // positions.
        if (reset) {
            this.targetPosition = targetPositionNew;
            this.position = targetPositionNew;
            this.velocity = Vector3.zero;
             
            return this.position;
        }
        else {
            return Update(targetPositionNew, deltaTime);
        }
    }
     
    public Vector3 GetPosition() {
        return position;
    }
     
    public Vector3 GetVelocity() {
        return velocity;
    }
}
