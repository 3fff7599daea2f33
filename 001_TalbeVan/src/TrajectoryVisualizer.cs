/*
 * Keeps a time-stamped trail covering the last length seconds and draws it as GL line segments
 * that fade with age. Drawing goes through a DrawArea3D with an identity matrix.
 */
using UnityEngine;
using System.Collections.Generic;

public struct TimePoint {
	public float time;
	public Vector3 point;

	public TimePoint(float time, Vector3 point) {
		this.time = time;
		this.point = point;
	}
}

public class TrajectoryVisualizer {
	private Color color;
	private float length;
	private List<TimePoint> trajectory = new List<TimePoint>();
	private bool dotted;

	public TrajectoryVisualizer(Color color, float length) {
		this.color = color;
		this.length = length;
	}

	public void AddPoint(float time, Vector3 point) {
		trajectory.Add(new TimePoint(time, point));

		// Points are dropped from the front, which assumes they are added in time order. The
		// newest point is kept whenever length is positive.
		while(trajectory[0].time < time - length) {
			trajectory.RemoveAt(0);
		}
	}

	public void Render() {
		if(trajectory.Count == 0) {
			return;
		}

		DrawArea area = new DrawArea3D(Vector3.zero, Vector3.one, Matrix4x4.identity);

		float endTime = trajectory[trajectory.Count - 1].time;
		GL.Begin(GL.LINES);

		// N points give N − 1 segments, so a single point draws nothing.
		for(int i = 0; i < trajectory.Count - 1; i++) {
			Color col = color;
			// Alpha is 1 minus the square of the age fraction of the segment's older end. An age
			// of half the length gives 0.75, and a full length gives 0.
			col.a = (endTime - trajectory[i].time) / length;
			col.a = 1.0f - col.a * col.a;
			area.DrawLine(trajectory[i].point, trajectory[i + 1].point, col);
		}

		GL.End();
	}
}
