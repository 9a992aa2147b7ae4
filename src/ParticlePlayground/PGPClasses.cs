using System;
using UnityEngine;
using ParticlePlayground;

namespace ParticlePlayground {
	#region Delegates \\

	/// <summary>
	/// Delegate containing the custom updating.
	/// </summary>
	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

	#endregion

	#region Enumerators \\

	/// <summary>
	/// Describes how the particle colors are sourced
	/// </summary>
	public enum COLORSOURCEC {
		/// <summary>
		/// Members here take implicit values from 0 in declaration order; Unity stores enum fields
		/// as numbers, so inserting or reordering members changes saved settings.
		/// </summary>
		Source,
		LifetimeColor,
		LifetimeColors
	}

	/// <summary>
	/// Describes how the particle system will handle the particle amount
	/// </summary>
	public enum EMISSIONMODEC {
		Time = 0,
		Scripted = 1
	}

	/// <summary>
	/// Describes the basic ways an event can occur
	/// </summary>
	public enum EVENTTYPEC {
		Birth,
		Death,
		Collision,
		Time
	}

	/// <summary>
	/// Describes how a particle will inherit the events.
	/// </summary>
	public enum EVENTINHERITANCEC {
		User,
		Particle,
		Source
	}

	/// <summary>
	/// Describes how an event has to manipulate its particles.
	/// </summary>
	public enum EVENTBROADCASTC {
		Target,
		EventListeners,
		Both
	}

	/// <summary>
	/// Describes how a particle will behave after a given event.
	/// </summary>
	public enum LERPTYPEC {
		PositionColor,
		Position,
		Color
	}

	/// <summary>
	/// Describes how a manipulator will perform over time.
	/// </summary>
	public enum MANIPULATORPROPERTYTRANSITIONC {
		None,
		Lerp,
		Linear
	}

	/// <summary>
	/// Describes what property a particle manipulator will manipulate upon a particle within its range.
	/// </summary>
	public enum MANIPULATORPROPERTYTYPEC {
		/// <summary>
		/// Names shared with MANIPULATORTYPEC carry different numbers: Attractor is 7 here but 1
		/// there, Repellent 9 versus 3, so the two never convert by value.
		/// </summary>
		None,
		Color,
		Velocity,
		AdditiveVelocity,
		Size,
		Target,
		Death,
		Attractor,
		Gravitational,
		Repellent,
		LifetimeColor,
		Vortex,
		MeshTarget,
		SkinnedMeshTarget
	}

	/// <summary>
	/// Describes the shape of a particle manipulator.
	/// </summary>
	public enum MANIPULATORSHAPEC {
		Sphere,
		Box
	}
	
	/// <summary>
	/// Describes the types of particle manipulator.
	/// </summary>
	public enum MANIPULATORTYPEC {
		None,
		Attractor,
		AttractorGravitational,
		Repellent,
		Property,
		Combined,
		Vortex
	}

	/// <summary>
	/// Describes how the overflow particles will return to their source
	/// </summary>
	public enum OVERFLOWMODEC {
		SourceTransform,
		World,
		SourcePoint
	}

	/// <summary>
	/// Describes the pixel sampling mode. Performance vs quality
	/// </summary>
	public enum PIXELMODEC {
		Bilinear,
		Pixel32
	}

	/// <summary>
	/// Describes the origin of the particle system
	/// </summary>
	public enum PLAYGROUNDORIGINC {
		/// <summary>
		/// Laid out row by row, so value = row * 3 + column; MiddleCenter is 1 * 3 + 1 = 4.
		/// </summary>
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	/// <summary>
	/// Describes the order in which particles will do a given task.
	/// </summary>
	public enum SORTINGC {
		Scrambled,
		ScrambledLinear,
		Burst,
		Linear,
		Reversed,
		NearestNeighbor,
		NearestNeighborReversed,
		Custom
	}

	/// <summary>
	/// Describes the transition or behavior of the particle movement
	/// </summary>
	public enum TRANSITIONTYPEC {
		Linear,
		EaseIn,
		EaseOut
	}

	/// <summary>
	/// Describes the type of turbulence being used by the particle source
	/// </summary>
	public enum TURBULENCETYPE {

		/// <summary>
		/// None is 0, so an unset field means no turbulence.
		/// </summary>
		None,
		Simplex,
		Perlin
	}

	/// <summary>
	/// Describes what the particles will be bending their velocity towards
	/// </summary>
	public enum VELOCITYBENDINGTYPEC {
		SourcePosition,
		ParticleDeltaPosition
	}

	/// <summary>
	/// Describes the type of collider being used by the particle system's collision module
	/// </summary>
	public enum COLLISIONTYPEC {
		/// <summary>
		/// Physics3D is 0, the value of an unset field.
		/// </summary>
		Physics3D,
		Physics2D
	}

	/// <summary>
	/// Describes the type of source being used by the particle system
	/// </summary>
	public enum SOURCEC {
		State,
		Transform,
		WorldObject,
		SkinnedWorldObject,
		Script,
		Paint,
		Projection
	}

	/// <summary>
	/// Describes the manner in which mesh particles are sampling the mesh
	/// </summary>
	public enum MESHMODEC {
		Uv,
		Vertex
	}

	/// <summary>
	/// Describes the space the particles are being scattered in
	/// </summary>
	public enum SOURCESCATTERSPACEC {

		Local,
		Global
	}

	/// <summary>
	/// Describes the level of detail the brush will reproduce each spawn point. Intended for performance management
	/// </summary>
	public enum BRUSHDETAILC {
		/// <summary>
		/// Detail drops as the value rises, from Perfect at 0 to Low at 3.
		/// </summary>
		Perfect,
		High,
		Medium,
		Low
	}

	/// <summary>
	/// Describes the order in which particles will move
	/// </summary>
	public enum TARGETSORTINGC {
		/// <summary>
		/// Linear is 1 here but 3 in SORTINGC; only Scrambled (0) lines up.
		/// </summary>
		Scrambled,
		Linear,
		Reversed
	}

	#endregion

}
