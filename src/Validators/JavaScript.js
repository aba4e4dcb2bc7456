function CheckValidatorEvaluateIsValid(val) {
    var isValid = document.getElementById(val.controltovalidate).checked != (val.warnif == "1");
    if (typeof ValidatorFailed == "function") {
        if (isValid) ValidatorSucceeded(val); else ValidatorFailed(val);
    }
    return isValid;
}
