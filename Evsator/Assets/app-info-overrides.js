// The package's settings for a V2 registration; the native side fills in the placeholders.
window.AppInfo = {
    base_url: '#BASE_URL#',
    auth_login_redirect_uri: '#AUTH_LOGIN_REDIRECT_URI#',
    auth_logout_redirect_uri: '#AUTH_LOGOUT_REDIRECT_URI#'
};
