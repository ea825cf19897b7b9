/// <summary>
/// Has no behaviour of its own: start, end and update are all empty.
/// </summary>
internal class GuideWait : BaseGuide
{
	protected override void DoGuide() {
	}

	protected override void EndGuide() {
	}

	protected override void Update() {
	}
}
