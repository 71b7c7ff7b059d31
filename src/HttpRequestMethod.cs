/// <summary>
/// HTTP verbs with explicit codes: GET 0 is the default, then PUT 1, POST 2, and DELETE at -1.
/// </summary>
public enum HttpRequestMethod
{
    HttpMethod_Get = 0,
    HttpMethod_Put = 1,
    HttpMethod_Post = 2,
    HttpMethod_Delete = -1
}
