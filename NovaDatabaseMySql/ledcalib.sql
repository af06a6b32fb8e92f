-- Schema of the calibration database (MariaDB / MySQL). Program.exe runs this file (it lies
-- beside Program.exe) each time it opens the database, so every table exists before it writes.
-- Pixel columns/rows are on the screen (full screen) or in the cabinet (cabinet tables);
-- luminances in cd/m2, chromaticity x, y; a value outside a column's range is refused (strict mode).

-- Full screen: dead LEDs and the 3x3 colour matrix of each pixel (c0..c8 row by row, 4096 = gain 1).
CREATE TABLE IF NOT EXISTS dead_led (
  pix_col SMALLINT UNSIGNED NOT NULL,
  pix_row SMALLINT UNSIGNED NOT NULL,
  color VARCHAR(8) NOT NULL,
  saved_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (pix_col, pix_row, color)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS coef_area (
  area_id VARCHAR(64) NOT NULL PRIMARY KEY,
  beg_col SMALLINT UNSIGNED NOT NULL,
  beg_row SMALLINT UNSIGNED NOT NULL,
  end_col SMALLINT UNSIGNED NOT NULL,
  end_row SMALLINT UNSIGNED NOT NULL,
  saved_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS coefficient (
  pix_col SMALLINT UNSIGNED NOT NULL,
  pix_row SMALLINT UNSIGNED NOT NULL,
  area_id VARCHAR(64) NOT NULL,
  c0 SMALLINT UNSIGNED NOT NULL, c1 SMALLINT UNSIGNED NOT NULL, c2 SMALLINT UNSIGNED NOT NULL,
  c3 SMALLINT UNSIGNED NOT NULL, c4 SMALLINT UNSIGNED NOT NULL, c5 SMALLINT UNSIGNED NOT NULL,
  c6 SMALLINT UNSIGNED NOT NULL, c7 SMALLINT UNSIGNED NOT NULL, c8 SMALLINT UNSIGNED NOT NULL,
  PRIMARY KEY (pix_col, pix_row)
) ENGINE=InnoDB;

-- Cabinets, keyed by the cabinet name.
CREATE TABLE IF NOT EXISTS cabinet (
  cabinet_name VARCHAR(64) NOT NULL PRIMARY KEY,
  guid CHAR(36) NOT NULL,
  saved_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_meas_value (
  cabinet_name VARCHAR(64) NOT NULL PRIMARY KEY,
  correct_mode VARCHAR(8) NOT NULL,
  red_lum DECIMAL(16,4) UNSIGNED NOT NULL, red_x DECIMAL(5,4) UNSIGNED NOT NULL, red_y DECIMAL(5,4) UNSIGNED NOT NULL,
  green_lum DECIMAL(16,4) UNSIGNED NOT NULL, green_x DECIMAL(5,4) UNSIGNED NOT NULL, green_y DECIMAL(5,4) UNSIGNED NOT NULL,
  blue_lum DECIMAL(16,4) UNSIGNED NOT NULL, blue_x DECIMAL(5,4) UNSIGNED NOT NULL, blue_y DECIMAL(5,4) UNSIGNED NOT NULL
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_target (
  cabinet_name VARCHAR(64) NOT NULL PRIMARY KEY,
  correct_mode VARCHAR(8) NOT NULL,
  red_lum DECIMAL(16,4) UNSIGNED NOT NULL, red_x DECIMAL(5,4) UNSIGNED NOT NULL, red_y DECIMAL(5,4) UNSIGNED NOT NULL,
  green_lum DECIMAL(16,4) UNSIGNED NOT NULL, green_x DECIMAL(5,4) UNSIGNED NOT NULL, green_y DECIMAL(5,4) UNSIGNED NOT NULL,
  blue_lum DECIMAL(16,4) UNSIGNED NOT NULL, blue_x DECIMAL(5,4) UNSIGNED NOT NULL, blue_y DECIMAL(5,4) UNSIGNED NOT NULL,
  white_lum DECIMAL(16,4) UNSIGNED NOT NULL, white_x DECIMAL(5,4) UNSIGNED NOT NULL, white_y DECIMAL(5,4) UNSIGNED NOT NULL
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_avg_lum (
  cabinet_name VARCHAR(64) NOT NULL,
  lum_state VARCHAR(8) NOT NULL,
  avg_lum DECIMAL(16,4) UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, lum_state)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_nmse (
  cabinet_name VARCHAR(64) NOT NULL,
  is_corrected BOOLEAN NOT NULL,
  red DOUBLE NOT NULL, green DOUBLE NOT NULL, blue DOUBLE NOT NULL,
  PRIMARY KEY (cabinet_name, is_corrected)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_measure_ratio (
  cabinet_name VARCHAR(64) NOT NULL PRIMARY KEY,
  red DOUBLE NOT NULL, green DOUBLE NOT NULL, blue DOUBLE NOT NULL
) ENGINE=InnoDB;

-- Module luminance: one row per module (mod_col, mod_row) and colour.
CREATE TABLE IF NOT EXISTS cab_mod_lum (
  cabinet_name VARCHAR(64) NOT NULL,
  color VARCHAR(8) NOT NULL,
  mod_col SMALLINT UNSIGNED NOT NULL,
  mod_row SMALLINT UNSIGNED NOT NULL,
  lum INT UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, color, mod_row, mod_col)
) ENGINE=InnoDB;

-- Uniformity value (A0 of the module luminances) per colour; a cabinet with module luminances
-- and no row here is still to be computed.
CREATE TABLE IF NOT EXISTS cab_uniformity (
  cabinet_name VARCHAR(64) NOT NULL PRIMARY KEY,
  red_value DOUBLE NOT NULL, green_value DOUBLE NOT NULL, blue_value DOUBLE NOT NULL
) ENGINE=InnoDB;

-- Luminance curve: the curve's gray range and its polynomial coefficients per colour.
CREATE TABLE IF NOT EXISTS cab_curve (
  cabinet_name VARCHAR(64) NOT NULL,
  is_corrected BOOLEAN NOT NULL,
  min_gray SMALLINT UNSIGNED NOT NULL,
  max_gray SMALLINT UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, is_corrected)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_curve_coef (
  cabinet_name VARCHAR(64) NOT NULL,
  is_corrected BOOLEAN NOT NULL,
  color VARCHAR(8) NOT NULL,
  coef_index TINYINT UNSIGNED NOT NULL,
  coef DOUBLE NOT NULL,
  PRIMARY KEY (cabinet_name, is_corrected, color, coef_index)
) ENGINE=InnoDB;

-- Primary-colour LED area of each pixel (pix_index: row by row in the cabinet).
CREATE TABLE IF NOT EXISTS cab_area (
  cabinet_name VARCHAR(64) NOT NULL,
  pix_index INT UNSIGNED NOT NULL,
  red_area DECIMAL(12,4) UNSIGNED NOT NULL,
  green_area DECIMAL(12,4) UNSIGNED NOT NULL,
  blue_area DECIMAL(12,4) UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, pix_index)
) ENGINE=InnoDB;

-- Measured luminance of each pixel and colour.
CREATE TABLE IF NOT EXISTS cab_measure (
  cabinet_name VARCHAR(64) NOT NULL,
  pix_col SMALLINT UNSIGNED NOT NULL,
  pix_row SMALLINT UNSIGNED NOT NULL,
  red_lum DECIMAL(16,4) UNSIGNED NOT NULL,
  green_lum DECIMAL(16,4) UNSIGNED NOT NULL,
  blue_lum DECIMAL(16,4) UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, pix_row, pix_col)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS cab_coefficient (
  cabinet_name VARCHAR(64) NOT NULL,
  pix_col SMALLINT UNSIGNED NOT NULL,
  pix_row SMALLINT UNSIGNED NOT NULL,
  c0 SMALLINT UNSIGNED NOT NULL, c1 SMALLINT UNSIGNED NOT NULL, c2 SMALLINT UNSIGNED NOT NULL,
  c3 SMALLINT UNSIGNED NOT NULL, c4 SMALLINT UNSIGNED NOT NULL, c5 SMALLINT UNSIGNED NOT NULL,
  c6 SMALLINT UNSIGNED NOT NULL, c7 SMALLINT UNSIGNED NOT NULL, c8 SMALLINT UNSIGNED NOT NULL,
  PRIMARY KEY (cabinet_name, pix_row, pix_col)
) ENGINE=InnoDB;
