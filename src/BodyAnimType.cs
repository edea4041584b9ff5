using System;

/// <summary>
/// The kinds of animation an AnimBody runs; one bit each, so they combine with | and test with &.
/// </summary>
[Flags]
public enum BodyAnimType {
	None = 0,
	Move = 1,
	Scale = 2,
	Fade = 4,
	Rotate = 8
}
