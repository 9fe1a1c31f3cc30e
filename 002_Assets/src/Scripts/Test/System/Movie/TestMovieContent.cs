/*
 * Builds a test screen on an NGUI content adapter that offers a set of buttons, each playing one
 * fixed movie source through MovieManager. The exit handler logs and then hands control to
 * GameManager to go to login. Every play handler logs its own name, then passes a hard-coded path
 * and the same black colour to MovieManager.PlayMovie. No state is kept between clicks, so the
 * handlers can run in any order.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Test movie content.
/// </summary>
internal sealed class TestMovieContent : StandardContentAdapterForNGUI
{
    /// <summary>
    /// The constructor adds nothing beyond calling the base adapter constructor.
    /// </summary>
    public TestMovieContent() : base()
    {
    }

    /// <summary>
    /// Both fields are static readonly, so their values are fixed once when the type is first
    /// initialised.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal static readonly bool INTERNAL_RESOURCE = true;
    [Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Test/System/Movie/TestMovieContent/TestMovieContent";

    /// <summary>
    /// Passes the delivery object straight to the base adapter, so any setup added here should keep
    /// the base call first.
    /// </summary>
    public override void OnInitialize(object delivery)
    {
        base.OnInitialize(delivery);
    }

    /// <summary>
    /// Only forwards to the base teardown; extra cleanup should still reach base.OnFinalize.
    /// </summary>
    public override void OnFinalize()
    {
        base.OnFinalize();
    }

    // Use this for update
    private void Update()
    {
    }

    /// <summary>
    /// Nothing in this class calls its OnClick handlers, so renaming one can stop it being reached
    /// by whatever invokes it by name.
    /// </summary>
    private void OnClickExitButton(GameObject button)
    {
        Debug.Log("OnClickExitButton");
        // ログイン
        GameManager.GotoLogin();
    }

    private void OnClickSampleButton(GameObject button)
    {
        Debug.Log("OnClickSampleButton");
        // This is the one source given as a relative path rather than a full network address, and
        // its file name contains a space and brackets.
        MovieManager.PlayMovie(
            "Movie/EP02_12_02 (2).mp4",
            Color.black);
    }

    private void OnClickEP02Button(GameObject button)
    {
        Debug.Log("OnClickEP02Button");
        // From here on each handler passes a full network address. The handlers differ only in the
        // log text and the path.
        MovieManager.PlayMovie(
            "http://media.example/Movie/EP02_12_02.mp4",
            Color.black);
    }

    private void OnClickSecretButton(GameObject button)
    {
        Debug.Log("OnClickSecretButton");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret.mp4",
            Color.black);
    }

    private void OnClickCreditButton(GameObject button)
    {
        Debug.Log("OnClickCreditButton");
        MovieManager.PlayMovie(
            "http://media.example/Movie/type0-credit.mp4",
            Color.black);
    }

    private void OnClick640x360Button(GameObject button)
    {
        Debug.Log("OnClick640x360Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/sf_testsample_01_640x360.mp4",
            Color.black);
    }

    private void OnClick1280x720Button(GameObject button)
    {
        Debug.Log("OnClick1280x720Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/sf_testsample_01_1280x720.mp4",
            Color.black);
    }

    private void OnClick1920x1080Button(GameObject button)
    {
        Debug.Log("OnClick1920x1080Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/sf_testsample_01_1920x1080.mp4",
            Color.black);
    }

    private void OnClickSecret920Button(GameObject button)
    {
        Debug.Log("OnClickSecret920Button");
        // The remaining handlers in this family point at files with an m4v extension in a
        // subfolder, chosen by the number in the handler name.
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/secret920.m4v",
            Color.black);
    }

    private void OnClickSecret960Button(GameObject button)
    {
        Debug.Log("OnClickSecret960Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/secret_960.m4v",
            Color.black);
    }

    private void OnClickSecret1080Button(GameObject button)
    {
        Debug.Log("OnClickSecret1080Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/secret1080.m4v",
            Color.black);
    }

    private void OnClickSecret1200Button(GameObject button)
    {
        Debug.Log("OnClickSecret1200Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/secret_1200.m4v",
            Color.black);
    }

    private void OnClickSecret1400Button(GameObject button)
    {
        Debug.Log("OnClickSecret1400Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/secret_1400.m4v",
            Color.black);
    }

    /// <summary>
    /// These three handlers share one folder and differ only in the number at the end of the file
    /// name.
    /// </summary>
    private void OnClick720x405Secret1600Button(GameObject button)
    {
        Debug.Log("OnClick720x405Secret1600Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/720_405_30fps/secret_1600.m4v",
            Color.black);
    }

    private void OnClick720x405Secret3200Button(GameObject button)
    {
        Debug.Log("OnClick720x405Secret3200Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/720_405_30fps/secret_3200.m4v",
            Color.black);
    }

    private void OnClick720x405Secret4800Button(GameObject button)
    {
        Debug.Log("OnClick720x405Secret4800Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/720_405_30fps/secret_4800.m4v",
            Color.black);
    }

    /// <summary>
    /// This handler uses a different folder from the previous three, so its path is not built from
    /// theirs.
    /// </summary>
    private void OnClick1280x720Secret2400Button(GameObject button)
    {
        Debug.Log("OnClick1280x720Secret2400Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/secret/1280_720_29.97fps/secret_2400.m4v",
            Color.black);
    }

    /// <summary>
    /// The EP02 handlers use a per-episode folder, with the number in each handler name appended to
    /// the file name.
    /// </summary>
    private void OnClickEP02960Button(GameObject button)
    {
        Debug.Log("OnClickEP02960Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/EP02_12_02/EP02_12_02_960.m4v",
            Color.black);
    }

    private void OnClickEP021200Button(GameObject button)
    {
        Debug.Log("OnClickEP021200Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/EP02_12_02/EP02_12_02_1200.m4v",
            Color.black);
    }

    /// <summary>
    /// Adding another source means copying one handler and changing only its log text and path.
    /// </summary>
    private void OnClickEP021400Button(GameObject button)
    {
        Debug.Log("OnClickEP021400Button");
        MovieManager.PlayMovie(
            "http://media.example/Movie/EP02_12_02/EP02_12_02_1400.m4v",
            Color.black);
    }
}
